/// <summary>
/// Size of a queued popup: Small for notices, Big for the ones with a large preview.
/// </summary>
public enum PopupType { Small, Big }
