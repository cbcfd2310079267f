///<summary>
/// Various iOS permissions that can be requested in the authorization
/// request dialog.
/// - OSNotificationPermission.NotDetermined - The user has not yet chosen whether your app
/// can display notifications.
/// - iPOSNotificationPermission.Authorized - Your app is authorized to schedule or receive and notifications.
/// - OSNotificationPermission.Denied - Your app isnot not authorized to schedule or receive and notifications.
///</summary>
public enum OSNotificationPermission
{
	/// <summary>
	/// Underlying values 0, 1 and 2 follow declaration order, so keep the order if values are
	/// stored or compared.
	/// </summary>
	NotDetermined, //0
	Authorized,    //1
	Denied         //2
}
