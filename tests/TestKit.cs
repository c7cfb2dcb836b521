// Shared setup: each test starts the game (the start's Host) on a data folder of its own and plays it with typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Kit
{
	// The game's fixed addresses (news updates, feedback) reach no server unless a test serves them.
	public const string NoNetwork = "updates.example=http://127.0.0.1:9,api.feedback.example=http://127.0.0.1:9";

	static readonly string root = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

	static Kit()
	{
		AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
		{
			if (Directory.Exists(root))
				Directory.Delete(root, true);
		};
	}

	public static string NewFolder()
	{
		string folder = Path.Combine(root, Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	// Starts the game on that data folder (a new one by default); save, when given, writes PlayerPrefs first (an
	// earlier run's save). Returns the folder, for a restart on the same data.
	public static string Boot(string folder = null, Action save = null, bool demo = false)
	{
		folder = folder ?? NewFolder();
		Environment.SetEnvironmentVariable("UNITY_DATA_DIR", folder);
		// A new process starts with the news banner's cache empty: a static field that outlives Host.Start otherwise.
		IxvitorWebUpdate.bannerSprite = null;
		if (Server.current == null)
			Environment.SetEnvironmentVariable("UNITY_HOST_MAP", NoNetwork);
		if (save != null)
		{
			EngineHost.Reset();
			save();
			PlayerPrefs.Save();
		}
		Host.Start(demo);
		return folder;
	}

	// A current save with one profile, selected, with its values set by profile.
	public static Action Save(Action profile = null)
	{
		return () =>
		{
			Game.version = Presets.version;
			int id = Profile.CreateNewProfile();
			PlayerData.SelectSlot(id);
			Game.lastSaveSlotID = id;
			profile?.Invoke();
		};
	}

	// Runs the commands as typed; returns everything printed meanwhile (the start's answers, logs, scenes, URLs).
	public static string Do(params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			foreach (string command in commands)
				output.Write(Host.Execute(command));
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	// Waits (game time and real time, for web requests) until done says so; returns what was printed meanwhile.
	public static string WaitFor(Func<string, bool> done, int tries = 200)
	{
		string output = "";
		for (int i = 0; i < tries && !done(output); i++)
		{
			System.Threading.Thread.Sleep(20);
			output += Do("wait 0.1");
		}
		return output;
	}

	// Boots with a profile and goes to the game scene, waiting for the intro; tutorial off unless asked.
	public static void ToGame(Action profile = null, bool tutorial = false)
	{
		Boot(save: Save(() =>
		{
			Options.displayTutorial = tutorial;
			profile?.Invoke();
		}));
		Do("wait 2", "tap Start", "wait 7");
		Assert.Equal("GameScene", Application.loadedLevelName);
	}

	public static GameManager Manager { get { return GameManager.instance; } }

	public static CardsManager Cards { get { return UnityEngine.Object.FindObjectOfType<CardsManager>(); } }

	public static Card Top { get { return Cards.GetTopCard(); } }

	// right: the swipe that the top card asks for, as a player reads it (right buys); else the other one.
	public static string Swipe(bool right)
	{
		Card card = Top;
		bool buy;
		if (card.type == Card.Type.Blue)
		{
			Society society = Cards.cardGenerator.RetrieveSocietyWithName(card.societyName);
			buy = society != null ? society.mustBuy : card.action == Card.Action.Right;
		}
		else
			buy = card.action == Card.Action.Buy;
		return Do("swipe " + (buy == right ? "right" : "left"));
	}

	// Lets the pile overflow (no swipe): the day is over.
	public static void Overflow()
	{
		for (int i = 0; i < 200 && Manager.gameState == GameManager.GameState.Playing; i++)
			Do("wait 0.5");
		Assert.Equal(GameManager.GameState.GameOver, Manager.gameState);
	}

	// The active object of that name, or path end "Parent/Name" (null when none).
	public static GameObject Shown(string path)
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
			.FirstOrDefault(go => go.activeInHierarchy && PathOf(go).EndsWith("/" + path));
	}

	static string PathOf(GameObject go)
	{
		return (go.transform.parent == null ? "" : PathOf(go.transform.parent.gameObject)) + "/" + go.name;
	}

	public static string Text(string name)
	{
		GameObject go = Shown(name);
		return go == null ? null : go.GetComponent<tk2dTextMesh>().text;
	}

	// The clips playing now (music and sounds).
	public static string[] Sounds()
	{
		return UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying && s.clip != null).Select(s => s.clip.name).ToArray();
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}
}

// A local web server for the game's fixed hosts: serves files by path, records the requests ("METHOD path body").
sealed class Server : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	public readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
	public readonly List<string> requests = new List<string>();
	public static Server current;

	public Server(params string[] hosts)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		listener.Prefixes.Add(address + "/");
		listener.Start();
		Task.Run(Serve);
		current = this;
		Environment.SetEnvironmentVariable("UNITY_HOST_MAP", string.Join(",", hosts.Select(h => h + "=" + address)));
	}

	public void Text(string path, string text)
	{
		files[path] = System.Text.Encoding.UTF8.GetBytes(text);
	}

	public int Count(string path)
	{
		lock (requests)
			return requests.Count(r => r.Split(' ')[1] == path);
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = await listener.GetContextAsync();
			}
			catch (Exception)
			{
				return;
			}
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			string path = context.Request.Url.AbsolutePath;
			lock (requests)
				requests.Add(context.Request.HttpMethod + " " + path + " " + body);
			byte[] content;
			context.Response.StatusCode = files.TryGetValue(path, out content) ? 200 : 404;
			if (content != null)
				context.Response.OutputStream.Write(content, 0, content.Length);
			context.Response.Close();
		}
	}

	public void Dispose()
	{
		listener.Stop();
		current = null;
	}
}

// The news files of the update host, as the studio serves them.
static class News
{
	public const string Update = "IxvitorUpdateFile\nhttp://updates.example/game/update.txt\n1\n2024-05-01\n1.2.3\nnews\nbanner\n";
	public const string Content = "IxvitorNewsFile\n2024-05-01\nhttp://news.example/x\n#ff0000\nBig news\nSome content\nRead\n";

	public static Server Serve(string update = Update, string newsPath = "/game/news.en.txt", int bannerWidth = 100)
	{
		Server server = new Server("updates.example");
		server.Text("/game/update.txt", update);
		server.Text(newsPath, Content);
		server.files["/game/banner.png"] = new Texture2D(bannerWidth, 40).EncodeToPNG();
		return server;
	}
}
