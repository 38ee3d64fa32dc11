/// <summary>
/// Declares reporting calls for setup, device, id, language, scene loads and returns, sessions,
/// star results, sharing, control use and high-score times; every member returns void.
/// </summary>
public interface IAnalytics
{
	void Init(string key);
	void Device(string device);
	void UniqueId(string id);
	void Language(string language);
	void LoadedSceneName(string scene);
	void ReturnToScene(string scene, bool fromQuickMenu);
	void StartSession();
	void EndSession();
	void SucceedSceneForStars(string scene, int stars);
	void CurrentLevel(string scene);
	void SharedOnFacebook();
	void SharedOnTwitter();
	void ShowControlsClicked();
	void HighScoreInfo(string scene, float time);
	void ZoomUsed();
	void RotationUsed();
}
