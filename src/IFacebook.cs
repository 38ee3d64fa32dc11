/// <summary>
/// Declares initialisation and a post taking a message, an image path and a URL.
/// </summary>
public interface IFacebook
{
	void Init();
	void PostMessage(string message, string imagePath, string url);
}
