using System;
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
	/// <summary>The game's scenes and prefabs in their plainest form: the objects and references its scripts look up.</summary>
	public static class Scenes
	{
		public static void Register()
		{
			Engine.RegisterScene("Scene_Loading", () => Add<Scene_Loading>(Obj("Scene_Loading")));
			Engine.RegisterScene("Scene_Main", BuildMain);
			Engine.RegisterScene("Scene_TableTennis", BuildTableTennis);
			Resources.Register(ResourceName.AUDIO_MANAGER, () => Engine.BuildPrefab(AudioManagerPrefab));
		}

		static GameObject AudioManagerPrefab()
		{
			var go = Obj("AudioManager");
			Add<AudioManager>(go,
				"arrayBgmName", Names<AudioManager.BGM_INDEX>("BGM/"),
				"arraySeName", Names<AudioManager.SE_INDEX>("SE/"));
			return go;
		}

		static string[] Names<T>(string folder) where T : struct, Enum
		{
			return Enum.GetNames(typeof(T)).Where(n => n != "MAX_NUM").Select(n => folder + n).ToArray();
		}

		static void BuildMain()
		{
			Add<Scene_Blank>(Obj("Scene_Blank"), "spFade", Add<tk2dSprite>(Obj("Fade")));
			UnityEngine.Object.Instantiate(Resources.Load(ResourceName.AUDIO_MANAGER));
		}

		static void BuildTableTennis()
		{
			var root = Obj("Scene_TableTennis").transform;
			var layers = Enum.GetNames(typeof(SceneManager.SceneType)).Where(n => n != "MAX")
				.Select(n => Obj(n, root, false)).ToArray();
			Add<SceneManager>(Obj("SceneManager", root), "arrayLayer", layers, "spFade", Child<tk2dSprite>(root, "SceneFade"));
		}
	}
}
