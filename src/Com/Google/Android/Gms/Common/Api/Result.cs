/*
 * Declares Result, whose one method returns a Status.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{
		Com.Google.Android.Gms.Common.Api.Status getStatus();
	}
}
