using System;
using System.Xml.Serialization;
public class Challenge
{
	/// <summary>
	/// XmlSerializer can only create this type through a public parameterless constructor.
	/// </summary>
	public Challenge ()
	{
	}

	public int ID { get; set; }

	//reward
	public int Gift { get; set; }

	//number of action needed
	public int Condition { get; set; }

	//type of action
	public string Type { get; set; }

	public string Description { get; set; }

	public int AssignedTo { get; set; }

	//is the challenge succeed
	public bool IsDone { get; set; }

	//how many action the user did
	public int CurrentScore { get; set; }

	public bool IsInteractable { get; set; }
}
