/// <summary>
/// Declares a two-value image format enum and an interface that initialises with a key pair and
/// posts a message with an image.
/// </summary>
public enum IMGFormat
{
	Tga,
	Jpg
}

public interface ITwitter
{
	void Init(string CONSUMER_KEY, string CONSUMER_SECRET);
	void PostMessage(string message, string imagePath);
}
