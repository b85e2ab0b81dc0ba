// The game scene built in code (Unity's scene file stand-in): managers, girls, effects and the canvas.
using System.Collections.Generic;
using SoldeFen;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Kit;

public static partial class Scene
{
	static Canvas canvas;

	/// <summary>Builds the whole scene (before Player.Load); timeServer overrides TimeManager.timeServer when given.</summary>
	public static void Build(string timeServer = null)
	{
		// Builders is emptied first so each build starts from only the factories its own Reg calls
		// add.
		Builders.Clear();
		Resources.RegisterFolder("Sound", typeof(AudioClip));
		// The order matters: Cells makes the list-cell prototypes Panels and Popups hand out, Hud
		// returns the GamePanel that Panels wires screenshot buttons to, and HudButtons comes last
		// because it reads the panels and popups those two steps store.
		Cells();

		Managers(timeServer);
		Transform girls = Girls();
		Camera(girls);
		Effects();
		Drops();

		GameObject es = Obj("EventSystem");
		EventSystem eventSystem = es.AddComponent<EventSystem>();
		PhysicalDragThreshold drag = es.AddComponent<PhysicalDragThreshold>();
		// The drag threshold component is given the EventSystem living on the same object.
		Set(drag, "eventSystem", eventSystem);

		canvas = Obj("Canvas").AddComponent<Canvas>();
		GamePanel game = Hud(canvas.transform);
		Panels(canvas.transform, game);
		Popups(canvas.transform);
		HudButtons(game);
	}

	static T Manager<T>(string name = null) where T : Component
	{
		// With no name the object is named after the type, so Manager<TimeManager>() creates
		// "TimeManager".
		return Fill(Obj(name ?? typeof(T).Name).AddComponent<T>());
	}

	static void Managers(string timeServer)
	{
		Manager<GlobalManager>();
		Manager<GPGSManager>();
		Manager<NativeShare>();
		TimeManager time = Manager<TimeManager>();
		// The override applies only when non-empty; otherwise TimeManager keeps its own
		// timeServer.
		if (!string.IsNullOrEmpty(timeServer))
			time.timeServer = timeServer;
		Manager<DataManager>();
		GoogleDocsLocalization loc = Manager<GoogleDocsLocalization>();
		loc.languages = new List<string> { "Key", "Korean", "English" };

		SpriteManager sprites = Manager<SpriteManager>();
		var data = new List<SpriteManager.SpriteData>();
		// Twenty-eight entries thumb_girl00 to thumb_girl27 ({0:00} pads 7 to "07"), then three
		// more keys, giving 31 sprites in all.
		for (int i = 0; i < 28; i++)
			data.Add(new SpriteManager.SpriteData(string.Format("thumb_girl{0:00}", i), Blank<Sprite>(string.Format("thumb_girl{0:00}", i))));
		foreach (string key in new[] { "ticket", "gem", "bikini" })
			data.Add(new SpriteManager.SpriteData(key, Blank<Sprite>(key)));
		sprites.Sprites = data.ToArray();

		Manager<SoundManager>();
		Manager<SkillManager>();
		Manager<AdsManager>();
		Manager<AdMob>();
		Manager<CloudSaveManager>();
		Manager<GoogleAnalyticsV4>();
		Manager<InAppPurchaseManager>();
		Manager<OneStoreIAP>();
		Manager<TapjoyHandler>();

		GameObject back = Obj("BackgroundManager");
		back.AddComponent<SpriteRenderer>();
		Fill(back.AddComponent<BackgroundManager>(), "backgrounds", 5, "backgroundsTrip", 3);
	}

	static Girl Girl(string name, Transform parent)
	{
		GameObject go = Obj(name, parent);
		Girl girl = go.AddComponent<Girl>();
		GirlAttack attack = go.AddComponent<GirlAttack>();
		// The Girl and its GirlAttack are linked to each other before Fill runs on the girl.
		girl.Attack = attack;
		attack.girl = girl;
		return Fill(girl);
	}

	static Transform Girls()
	{
		GirlManager manager = Obj("GirlManager").AddComponent<GirlManager>();
		manager.tmGirls = Obj("tmGirls", manager.transform).transform;
		// Eighteen girls girl00 to girl17, thirty-two real00 to real31 and a single man00, each
		// under its own container and built the same way.
		for (int i = 0; i < 18; i++)
			Girl(string.Format("girl{0:00}", i), manager.tmGirls);
		manager.tmRealGirls = Obj("tmRealGirls", manager.transform).transform;
		for (int i = 0; i < 32; i++)
			Girl(string.Format("real{0:00}", i), manager.tmRealGirls);
		manager.tmMans = Obj("tmMans", manager.transform).transform;
		Girl("man00", manager.tmMans);
		return manager.transform;
	}

	static void Camera(Transform girls)
	{
		GameObject cam = Obj("Main Camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraRatio>().girls = girls;
	}

	static void Effects()
	{
		EffectManager effects = Obj("EffectManager").AddComponent<EffectManager>();
		effects.tmHeart = Obj("tmHeart", effects.transform).transform;
		effects.tmHeart.gameObject.AddComponent<SpriteRenderer>();
		// Each Info names a prefab path that the two Prefab calls below register with the same
		// strings.
		effects.info = new[]
		{
			new EffectBase.Info { name = "Damage", prefab = "Prefabs/Effect/Damage", prewarm = 5 },
			new EffectBase.Info { name = "LovePoint", prefab = "Prefabs/Effect/LovePoint", prewarm = 5 },
		};
		Fill(effects, "particleSkillGift", 2);

		Prefab("Prefabs/Effect/Damage", Fill(Obj("Damage").AddComponent<EffectDamage>()).gameObject);
		Prefab("Prefabs/Effect/LovePoint", Fill(Obj("LovePoint").AddComponent<EffectLovePoint>()).gameObject);
	}

	static void Drops()
	{
		Obj("HeartPool").AddComponent<HeartPool>();
		Drop<UIHeart>("Prefabs/UI/UIHeart");
		Drop<UICoin>("Prefabs/UI/UICoin");
	}

	static void Drop<T>(string path) where T : UIDropObject
	{
		GameObject go = Obj(typeof(T).Name);
		T drop = go.AddComponent<T>();
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<Collider2D>();
		// A drop is clicked on itself, its OnClick wired on its own object, and it carries
		// Rigidbody2D and Collider2D.
		Wire(go, drop, "OnClick");
		Prefab(path, go);
	}
}
