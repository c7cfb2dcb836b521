/*
 * Downloads a remote update descriptor and compares its date with the stored one. When they
 * differ, it fetches a localized news text and a banner image, and it stores all three only when
 * both downloads succeed. Start shows the banner from the static sprite cache or the saved PNG,
 * then starts the check if enough days have passed. If the descriptor names a different update
 * URL, the check switches to that URL and starts again. currentStep tracks completion: the
 * descriptor handler and each successful download advance it once, and the third advance validates
 * the news and banner, saves the banner file and stores the descriptor with a new pull time.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using PlayerDataTypes;
using I2.Loc;

public class IxvitorWebUpdate : MonoBehaviour
{
	/// <summary>
	/// Static, so the decoded banner survives across instances and scenes, and later Start calls
	/// skip the file read.
	/// </summary>
	public static Sprite bannerSprite;
	
	public bool debug;
	public SpriteRenderer bannerRenderer;

	private WWW webUpdate;
	private WWW webNewsContent;
	private WWW webNewsBanner;

	/// <summary>
	/// Counts the finished stages of one update: descriptor parsed, news text downloaded, banner
	/// downloaded.
	/// </summary>
	private int currentStep = 0;

	/// <summary>
	/// Line positions of the fields in the update descriptor after SplitContent.
	/// </summary>
	public enum UpdateFile {
		FileType	= 0,
		UpdateUrl	= 1,
		NextUpdate	= 2,
		Date		= 3,
		LastGameVersion = 4,
		NewsContentUrl	= 5,
		NewsBannerUrl	= 6
	}

	/// <summary>
	/// Line positions of the fields in the news file after SplitContent.
	/// </summary>
	public enum NewsFile {
		FileType	= 0,
		Date		= 1,
		Link		= 2,
		Color		= 3,
		Headline	= 4,
		Content		= 5,
		ButtonText	= 6
	}

	public void CheckUpdate()
	{
		if(HasToCheckUpdate())
			StartCoroutine(DownloadUpdate());
	}

	void Start()
	{
		CheckBanner();
		CheckUpdate();
    }
    void OnEnable()
    {
        Game.CurrentUpdate.onPropertyValueChangedEvent += OnChangedCurrentUpdate;
        Game.CurrentNews.onPropertyValueChangedEvent += OnChangedCurrentNews;
    }

    void OnDisable()
    {
        Game.CurrentUpdate.onPropertyValueChangedEvent -= OnChangedCurrentUpdate;
        Game.CurrentNews.onPropertyValueChangedEvent -= OnChangedCurrentNews;
    }

    private void CheckBanner()
    {
        if (IsBannerSpriteCached())
        {
            LoadBannerFromCache();
        }
		else if (BannerFileExists())
        {
            LoadBannerFromFile();
        }		
    }

    private bool IsBannerSpriteCached()
    {
        return bannerSprite != null;
    }

    private bool BannerFileExists()
    {
        return File.Exists(GetBannerPath());
    }

    private void LoadBannerFromCache()
    {
        bannerRenderer.sprite = bannerSprite;
    }

    private void LoadBannerFromFile()
    {
        if (!BannerFileExists()) return;

        // The 100x40 size is only a placeholder, because LoadImage resizes the texture to the
        // decoded PNG.
        Texture2D bannerTexture = new Texture2D(100, 40);
        bannerTexture.LoadImage(File.ReadAllBytes(GetBannerPath()));
        bannerTexture.filterMode = FilterMode.Point;
        bannerTexture.Apply(false);

        bannerSprite = GenerateBannerSpriteFromTexture(bannerTexture);
        LoadBannerFromCache();
    }

	protected bool HasToCheckUpdate()
	{		
		// True when no pull time has ever been stored, or when the days since the last pull reach
		// the wait; with a wait of 3, a pull 2 days ago skips the check and one 3 days ago runs
		// it.
		return !Game.LastUpdatePullTime.IsInPlayerDataPrefs() || !(Game.GetDaysSinceLastUpdatePull() < DaysToWaitUntilNextUpdateCheck());
	}

	protected int DaysToWaitUntilNextUpdateCheck()
	{
		try
		{
			// This also throws when no update is stored yet or the field is not numeric, and the
			// catch turns that into 0 so the check runs every time.
			string stringValue = Game.currentUpdate[(int)UpdateFile.NextUpdate];
			if (stringValue != string.Empty && stringValue != "0")
			{
				return System.Convert.ToInt32(stringValue);
			}
			else
			{
				// An empty or zero field means waiting one day.
				return 1;
			}
		}
		catch (System.Exception)
		{
			return 0;
		}
	}

	protected string UniqueUrl()
	{
		// Millisecond only ranges from 0 to 999, so the query usually changes between requests but
		// can repeat.
		return "?t=" + System.DateTime.Now.Millisecond;
	}

	protected IEnumerator DownloadUpdate()
	{
		// Resetting here keeps an earlier, incomplete attempt from counting toward this one.
		currentStep = 0;
		string updateURL = Presets.updateUrl + UniqueUrl();
		webUpdate = new WWW(updateURL);
		yield return webUpdate;
		if (webUpdate.error == null)
		{
			OnLastUpdateDownloaded ();	
		}
		else
		{
			Debug.Log(webUpdate.error);
		}
	}

	protected string[] SplitContent(string content)
	{
		// Empty lines are dropped, so a blank line in the file shifts every later field index.
		string[] fileContent = content.Split (new string[] {"\n"}, System.StringSplitOptions.RemoveEmptyEntries);

		for (int i = 0; i < fileContent.Length; i++) {
			// Turns the two-character sequence backslash-n inside a line into a real newline, so
			// one field can span several lines.
			fileContent [i] = fileContent [i].Replace ("\\n", "\n");
		}

		return fileContent;
	}
	
	protected void OnLastUpdateDownloaded()
	{	
		string[] fileContent = SplitContent (webUpdate.text);

		if(fileContent.Length > 0 && fileContent[(int)UpdateFile.FileType] == "IxvitorUpdateFile") {
			// Check if we have to update
			string lastDate = fileContent[(int)UpdateFile.Date];
			// With nothing stored, the current date is "0", so any downloaded date counts as new.
			string currentDate = Game.currentUpdate.Length > 0 ? Game.currentUpdate[(int)UpdateFile.Date] : "0";
			if (lastDate.CompareTo(currentDate) != 0) {
				// When the descriptor points to another URL, that URL is stored and the whole
				// check runs again shortly after through Invoke.
				if(Presets.updateUrl != fileContent[(int)UpdateFile.UpdateUrl]) {
					Presets.updateUrl = fileContent[(int)UpdateFile.UpdateUrl];
					Invoke("CheckUpdate", 0.1f);
				}
				else {
					// GetDirectoryName drops the file name and collapses the double slash after
					// the scheme; backslashes are turned into slashes here, and the next line
					// restores the scheme separator.
					string newsUrl = Path.GetDirectoryName(Presets.updateUrl).Replace('\\','/') + "/";
					newsUrl = newsUrl.Replace("http:/", "http://"); // Special case for url
					// The content file name is the named file plus the current language code and
					// .txt, with the en-US file as the fallback.
					string newsContentUrl = newsUrl + fileContent[(int)UpdateFile.NewsContentUrl] + "." + LocalizationManager.CurrentLanguageCode + ".txt";
					string newsContentDefaultUrl = newsUrl + fileContent[(int)UpdateFile.NewsContentUrl] + ".en-US.txt";
					string newsBannerUrl = newsUrl + fileContent[(int)UpdateFile.NewsBannerUrl] + ".png";

					StartCoroutine(DownloadContent(newsContentUrl, newsContentDefaultUrl));
					StartCoroutine(DownloadBanner(newsBannerUrl));
					// This is the first of the three advances; the two downloads supply the other
					// two.
					NextStep();
				}
			}
		}
	}
				
	protected void NextStep()
	{
		currentStep ++;
		if(currentStep >= 3)
		{
			currentStep = 0;
			// Evaluation stops at the first false, so an invalid news file stops the banner from
			// being saved. Either failure leaves the stored descriptor unchanged, so a later check
			// still sees the date as new.
			if(UpdateNewsContent() && UpdateNewsBanner())
				UpdateCurrentUpdate();
		}
	}
	
	protected void UpdateCurrentUpdate()
	{
		// Re-splits the descriptor text kept in webUpdate; the descriptor is stored only here,
		// after the news and banner were accepted.
		string[] updateContent = SplitContent(webUpdate.text);
	
		Game.SetLastUpdatePullTimeToNow();
		Game.currentUpdate = updateContent;
		Game.unreadNews = true;
	}
		
	protected IEnumerator DownloadContent(string contentUrl, string defaultContentUrl = "")
	{		
		webNewsContent = new WWW(contentUrl);
		yield return webNewsContent;
		Debug.Log("Download content from url : " + contentUrl);
		if (webNewsContent.error == null)
		{
			NextStep();
		}
		else if(defaultContentUrl != string.Empty)
		{
			// Retries once with the default URL; the retry has no fallback of its own, so a second
			// failure ends the chain.
			StartCoroutine(DownloadContent(defaultContentUrl));
		}
	}
	
	protected IEnumerator DownloadBanner(string bannerUrl)
	{
		webNewsBanner = new WWW(bannerUrl);
		yield return webNewsBanner;
		// A banner narrower than 100 pixels does not advance the step.
		if (webNewsBanner.error == null && webNewsBanner.texture.width >= 100)
		{
			NextStep ();
		}
		else
		{
			Debug.Log (webNewsBanner.error);
		}
	}
	
	protected bool UpdateNewsContent()
	{
		string[] fileContent = SplitContent (webNewsContent.text);

		// Only a file whose first line is the news marker is stored.
		if(fileContent.Length > 0 && fileContent[(int)NewsFile.FileType] == "IxvitorNewsFile") {
			Game.currentNews = fileContent;	
			return true;
		}

		return false;
	}

	protected string GetBannerPath()
	{
		return Application.persistentDataPath + "/news-banner.png";
	}
	
	protected bool UpdateNewsBanner()
	{
		Texture2D downloaded = webNewsBanner.texture;
		// Only a banner exactly 100 pixels wide is accepted; otherwise nothing is saved and the
		// descriptor is not stored.
		if (downloaded.width == 100) {
			Texture2D texture = new Texture2D (downloaded.width, downloaded.height);
			// The pixels are copied into a texture this class owns before the downloaded texture
			// is destroyed.
			texture.SetPixels32(downloaded.GetPixels32());
			Destroy(downloaded);
			texture.filterMode = FilterMode.Point;
			texture.Apply (false);
			SaveBannerInFile(texture);
			// Reloading from the saved file refreshes both the static sprite and the renderer.
			LoadBannerFromFile();
			return true;
		}
		
		return false;
	}
	
	protected void SaveBannerInFile(Texture2D bannerTexture)
	{
		try
		{
			// Any exception is logged and swallowed; afterwards LoadBannerFromFile returns early
			// if no file exists.
			File.Create(GetBannerPath()).Close();
			File.WriteAllBytes(GetBannerPath(), bannerTexture.EncodeToPNG());
		}
		catch
		{
			Debug.Log("Can't write png data in banner file.");
		}
	}

    protected Sprite GenerateBannerSpriteFromTexture(Texture2D bannerTexture) {
        return Sprite.Create(bannerTexture,
            new Rect(0f, 0f, bannerTexture.width, bannerTexture.height),
            new Vector2(0.5f, 0.5f));
    }

    protected void OnChangedCurrentUpdate(PlayerDataProperty property)
    {
       
    }

    protected void OnChangedCurrentNews(PlayerDataProperty property)
    {
        // Appends an alpha of ff and strips the hash, so "#A0B0C0" becomes "A0B0C0ff" before
        // conversion.
        string colorString = (Game.currentNews[(int)NewsFile.Color] + "ff").Replace("#", string.Empty);
        Game.currentNewsColor = PlayerDataFormat.StringToColor(colorString);
    }
}
