/*
 * xUnit tests that drive the scenes through Scene.Build and Scene.Command just as console input
 * would, clicking at screen coordinates and checking PlayerPrefs, enabled flags, opened URLs and
 * the loaded level. Engine.Reset leaves PlayerPrefs.stored and HttpClient.DefaultProxy alone, so
 * values set by one test remain for later ones. The download tests point HttpClient's default
 * proxy at a local TcpListener, which either serves the bundle request or is closed so the request
 * fails.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static T Find<T>() where T : MonoBehaviour
	{
		return Engine.Behaviours().OfType<T>().FirstOrDefault();
	}

	static List<string> Run(params string[] commands)
	{
		return commands.Select(Scene.Command).ToList();
	}

	static List<string> RunUntilDownloadEnds()
	{
		List<string> shown = new List<string>();
		// Runs single frames until a level name is recorded or SceneSelect is enabled again,
		// capped at 600 frames, ten seconds of game time.
		for(int i = 0; i < 600 && Application.loadedLevelName == null && !Find<SceneSelect>().enabled; i++)
			shown.Add(Scene.Command("frames 1"));
		return shown;
	}

	[Fact]
	public void RaceOptionsRestoreAndStoreChoicesThenRaceOpensTrackSelect()
	{
		PlayerPrefs.SetInt("difficultyPrefs", 1);
		PlayerPrefs.SetInt("opponentsPrefs", 3);
		PlayerPrefs.SetInt("lapsPrefs", 4);
		Scene.Build("race");
		// Brackets mark the selected cell: stored difficulty 1 selects the second entry, C,
		// opponents 3 the fourth, 7, and laps 4 the fifth, 5.
		string drawn = Run("frames 1", "look")[1];
		Assert.Contains("Toolbar D [C] B A", drawn);
		Assert.Contains("Toolbar 1 3 5 [7]", drawn);
		Assert.Contains("Toolbar 1 2 3 4 [5]", drawn);

		// Clicking a toolbar cell stores its index at once, so difficulty and laps drop to 0 and
		// opponents to 1.
		Run("click 560 220", "click 640 280", "click 560 340");
		Assert.Equal(0, PlayerPrefs.GetInt("difficultyPrefs", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("opponentsPrefs", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("lapsPrefs", -1));

		Run("click 640 400", "frames 1");
		Assert.Equal("Race", PlayerPrefs.stored["raceModePref"]);
		Assert.False(Find<RaceOptions>().enabled);
		Assert.True(Find<SceneSelect>().enabled);
		Assert.False(Find<CWSBadge>().enabled);
	}

	[Fact]
	public void MoreGamesOpensTheGameSite()
	{
		Scene.Build("race");
		Run("frames 1", "click 640 470");
		Assert.Equal(new[] { "http://www.racing-games.example/" }, Application.openedURLs);
	}

	[Theory]
	[InlineData(250, "EveryLapElim")]
	[InlineData(310, "TimedElim")]
	public void EliminationModesStoreModeAndOpenTrackSelect(int y, string mode)
	{
		Scene.Build("elim");
		Run("frames 1", "click 820 390", "click 560 445", "click 640 " + y);
		Assert.Equal(3, PlayerPrefs.GetInt("difficultyPrefs", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("opponentsPrefs", -1));
		Assert.Equal(mode, PlayerPrefs.stored["elimModePref"]);
		Assert.False(Find<EliminationOptions>().enabled);
		Assert.True(Find<SceneSelect>().enabled);
	}

	[Theory]
	[InlineData(Orientation.Horizontal, false, "(0, 0, 1)")]
	[InlineData(Orientation.Vertical, false, "(0, 1, 0)")]
	[InlineData(Orientation.Horizontal, true, "(1, 0, 1)")]
	public void GridMoveMovesOneCell(Orientation orientation, bool allowDiagonals, string position)
	{
		Scene.Build("grid");
		GridMove grid = Find<GridMove>();
		grid.gridOrientation = orientation;
		grid.allowDiagonals = allowDiagonals;
		Run("axis 0.5 1", "frames 10", "axis 0 0", "frames 80");
		Assert.Equal(position, grid.transform.position.ToString());
	}

	[Fact]
	public async Task TrackDownloadsItsBundleShowsProgressAndLoadsAfterTheFade()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		// Port 0 lets the OS pick a free port; as proxy it receives the request line with the full
		// URL, which the task returns for the path check.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		Task<string> request = Task.Run(() =>
		{
			using TcpClient client = listener.AcceptTcpClient();
			NetworkStream stream = client.GetStream();
			string line = new StreamReader(stream).ReadLine();
			stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2000\r\n\r\n"));
			stream.Write(new byte[1000]);
			// Half of the declared 2000 bytes, then a pause, so a frame sees progress 0.5, shown
			// as LOADING 50 %.
			Thread.Sleep(500);
			stream.Write(new byte[1000]);
			return line;
		});
		Scene.Build("race");
		Run("click 640 400", "frames 1", "click 600 350");
		List<string> shown = RunUntilDownloadEnds();
		listener.Stop();

		Assert.Contains("/AssetBundles/Levels/Streamed-Level2.unity3d", await request);
		Assert.Contains(shown, line => line.Contains("progress: LOADING 50 %"));
		Assert.Equal("XSR_L2_Normal", Application.loadedLevelName);
		// The regex needs alpha between 0.9 and 1 on a full-screen rectangle: the fade-in has only
		// just begun after the load.
		Assert.Matches(@"DrawTexture alpha 0\.9\d* \(0, 0, 1280, 720\)", Run("look")[0]);
		Run("frames 20");
		Assert.Null(Find<AutoFade>());
	}

	[Fact]
	public void FailedDownloadShowsTheErrorAndReopensTheTrackSelect()
	{
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port);
		closed.Stop();
		Scene.Build("elim");
		Run("frames 1", "click 640 310", "frames 1", "click 600 480");
		RunUntilDownloadEnds();
		Assert.Null(Application.loadedLevelName);
		Assert.NotEqual("", Find<SceneSelect>().progressText.text);
		Assert.True(Find<SceneSelect>().enabled);
	}

	[Fact]
	public void KeyOClosesTheTrackSelect()
	{
		Scene.Build("race");
		Run("click 640 400", "frames 1", "key O");
		Assert.False(Find<SceneSelect>().enabled);
	}
}
