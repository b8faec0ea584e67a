/// <summary>
/// NotificationScreen message indexes, as the int that ShowMessage takes.
/// </summary>
public static class Notifications {
	public static class type {
		public const int review = (int)Enumerators.NotificationMessage.Review;
	}
}
