/*
 * Builds the tutorial layer: a Scene_Tutorial on the layer and a TutorialWorld holding a camera, a
 * NORMAL desk, a net, a floor collider and a TutorialManager. The manager gets the animCamera from
 * BuildCamera, a tutorial ball, two tutorial rackets numbered 0 and 1, and the desk's colliders.
 * The next button sits under the fade object and calls ClickTutorial.
 */
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
	/// <summary>The TUTORIAL layer: its own desk, net, floor, ball and tutorial rackets, and the guide's tap-to-go-on screen.</summary>
	public static class Tutorial
	{
		public static void BuildLayer(GameObject layer)
		{
			Add<Scene_Tutorial>(layer);
			var world = Obj("TutorialWorld", layer.transform).transform;
			var camera = MainGame.BuildCamera(world, out var animCamera);
			var desk = MainGame.Desk(GameDataParams.DeskType.NORMAL);
			desk.transform.SetParent(world, false);
			desk.name = "fbx_Desk";
			var net = MainGame.Net("net_00");
			net.transform.SetParent(world, false);
			// A box of size 100×1×100 centred at y −0.5 puts the floor's top face at y 0.
			Add<BoxCollider>(Obj("FloorCollider", world), "center", new Vector3(0f, -0.5f, 0f), "size", new Vector3(100f, 1f, 100f));

			var fade = Obj("TutorialFade", world, false);
			var touchBlock = Obj("TutorialTouchBlock", world);
			// Take(2) passes at most the first two BoxColliders found on the desk.
			var manager = Add<TutorialManager>(Obj("TutorialManager", world),
				"animCamera", animCamera,
				"ball", MainGame.BuildBall<TutorialBall>(world),
				"animator", Add<Animator>(Obj("TutorialAnimation", world, false)),
				"arrayRacket", new[] { MainGame.BuildRacket<TutorialRacket>(world, 0, camera), MainGame.BuildRacket<TutorialRacket>(world, 1, camera) },
				"tutorialTouchBloack", touchBlock, "tutorialFade", fade,
				"arrayColDesk", desk.GetComponents<BoxCollider>().Take(2).ToArray(), "tutorialAnchor", Scenes.CharaAnchor(world).gameObject);
			Scenes.Button("TutorialNextButton", fade.transform, manager.ClickTutorial);
			Fill(manager);
		}
	}
}
