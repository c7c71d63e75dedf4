// The game's scenes, under the names the scripts' inspector strings use: the loading screen, the intro ad, the game
// and the outro ad. Each builder makes its objects with Inspector and finishes them (unset fields filled, templates
// made) before the engine awakes them. Placeholder art is blank: sprites and texts are sized boxes.
// Screen: 800 x 480 pixels; the UI camera shows x -13.3..13.3, y -8..8 (30 pixels a unit), on layer 8.
using UnityEngine;

namespace Example
{
	public static class Scenes
	{
		public const string Loading = "PreGameLoading";
		public const string Intro = "ChartboostIntro";
		public const string Game = "Game";
		public const string Outro = "ChartboostOutro";

		public const float UIHalfHeight = 8;

		public static void Register(string highScoreUrl)
		{
			EngineHost.RegisterScene(Loading, BuildLoading);
			EngineHost.RegisterScene(Intro, BuildIntro);
			EngineHost.RegisterScene(Game, () => new GameScene(highScoreUrl).Build());
			EngineHost.RegisterScene(Outro, BuildOutro);
		}

		public static Camera UICamera(Inspector i)
		{
			Camera cam = i.Add<Camera>(i.Make("UI Camera", null, 0, 0, -50, Inspector.UILayer));
			cam.orthographic = true;
			cam.orthographicSize = UIHalfHeight;
			cam.nearClipPlane = 0.3f;
			cam.farClipPlane = 1000;
			cam.cullingMask = 1 << Inspector.UILayer;
			i.Camera2D = cam;
			return cam;
		}

		public static Camera WorldCamera(Inspector i, float x, float y, float z)
		{
			Camera cam = i.Add<Camera>(i.Make("Main Camera", null, x, y, z, Inspector.WorldLayer));
			cam.orthographic = false;
			cam.fieldOfView = 60;
			cam.nearClipPlane = 0.3f;
			cam.farClipPlane = 1000;
			cam.cullingMask = 1 << Inspector.WorldLayer;
			i.Camera3D = cam;
			return cam;
		}

		// Loading bar and version while the next scene loads; the ad banner and Tapjoy start (J1).
		static void BuildLoading()
		{
			Inspector i = new Inspector();
			UICamera(i);
			GameObject screen = i.Make("Loading Screen", null, 0, 0, 0, Inspector.UILayer);
			i.Text("Logo", screen.transform, 0, 3, "Ninja Yubi", 14, 3);
			PreGameLoading loading = i.Add<PreGameLoading>(screen);
			loading.m_szSceneToGo = Intro;
			loading.m_ProgressBar = i.Sprite<UIProgressBar>("Progress Bar", screen.transform, 0, -4, 16, 0.8f);
			loading.m_Progress = i.Text("Progress", screen.transform, 0, -5.5f, "", 3, 1);
			loading.m_Version = i.Text("Version", screen.transform, 10, -7.3f, "", 5, 0.8f);
			i.Finish();
		}

		// The interstitial before the game (J2); no ad is ever there, so it goes on to the game.
		static void BuildIntro()
		{
			Inspector i = new Inspector();
			UICamera(i);
			ChartboostIntro intro = i.Add<ChartboostIntro>(i.Make("Chartboost", null, 0, 0, 0, Inspector.UILayer));
			intro.m_szSceneToGo = Game;
			i.Finish();
		}

		// The interstitial on the way out, then the game quits (J25).
		static void BuildOutro()
		{
			Inspector i = new Inspector();
			UICamera(i);
			i.Add<ChartboostOutro>(i.Make("Chartboost", null, 0, 0, 0, Inspector.UILayer));
			i.Finish();
		}
	}
}
