// The host example playing Unity's part: the scenes. Scene files are the engine's, not code, so
// the host builds what each scene holds from the game's own classes: the director on its object
// and every object the game looks up there by name or tag. Inspector values the game does not set
// itself get plain working values (camera placement, floor size).
using System.IO;
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		/// <summary>Creates the objects of the scene named (EngineHost.SceneBuilder). Unknown names are room scenes.</summary>
		public static void Build(string name)
		{
			switch (name) {
			case "title":
				Title();
				break;
			case "setting":
				Add<SettingParam>("SettingParam");
				Add<SettingDirectore>("SettingDirectore");
				break;
			case "shop":
				Add<ItemListTextParam>("ItemListTextParam");
				Add<ShopDirectore>("ShopDirectore");
				break;
			case "itemWindow":
				Add<ItemListTextParam>("ItemListTextParam");
				Add<ItemWindowDirectore>("ItemWindowDirectore");
				break;
			case "friend":
				Add<FriendListTextParam>("FriendListTextParam");
				Add<FriendDirectore>("FriendDirectore");
				break;
			case "friendWindow":
				Add<FriendListTextParam>("FriendListTextParam");
				Add<FriendWindowDirectore>("FriendWindowDirectore");
				break;
			default:
				// Room scenes, named by ItemDef.getSceneName; the whack-a-mole room has its own director.
				if (name == ItemDef.getSceneName(ItemDef.ERoomId.ROOM_WHACK_A_MOLE))
					MoguraRoom();
				else
					Room();
				break;
			}
		}

		static T Add<T>(string objectName) where T : Component
		{
			return new GameObject(objectName).AddComponent<T>();
		}

		// "title": TitleParam, the background "Title/Plane", the running pet "huni" (the game's pet
		// model with TitleHuni, off until the title HUD turns it on), the director last.
		static void Title()
		{
			Add<TitleParam>("TitleParam");
			GameObject title = new GameObject("Title");
			GameObject plane = new GameObject("Plane");
			plane.transform.parent = title.transform;
			plane.transform.position = new Vector3(0f, 18f, 200f);
			plane.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
			plane.transform.localScale = new Vector3(30f, 1f, 20f);

			GameObject huni = PetModel();
			huni.name = "huni";
			// Only TitleHuni moves it; the model's body does not fall here.
			Rigidbody body = huni.GetComponent<Rigidbody>();
			if (body != null)
				body.isKinematic = true;
			foreach (Renderer r in huni.GetComponentsInChildren<Renderer>())
				if (r.name == "huni:face_pol")
					r.tag = "face";
			huni.AddComponent<TitleHuni>().enabled = false;

			Add<TitleDirectore>("TitleDirectore");
		}

		// A room: the camera with camera_script (mainGame_director makes no camera of its own),
		// the floor and walls tagged "bg" the pet bounces on, the director last.
		static void Room()
		{
			GameObject cam = Camera("Main Camera", new Vector3(0f, 20f, -45f), 25f);
			cam.AddComponent<camera_script>().m_LightEnable = true;
			Block("Floor", new Vector3(0f, -1f, 0f), new Vector3(200f, 2f, 200f));
			Block("Wall_N", new Vector3(0f, 50f, 101f), new Vector3(200f, 100f, 2f));
			Block("Wall_S", new Vector3(0f, 50f, -101f), new Vector3(200f, 100f, 2f));
			Block("Wall_E", new Vector3(101f, 50f, 0f), new Vector3(2f, 100f, 200f));
			Block("Wall_W", new Vector3(-101f, 50f, 0f), new Vector3(2f, 100f, 200f));
			Add<mainGame_director>("mainGame_director");
			// the developers' debug overlay (save delete, points), in debug runs only
			if (Debug.isDebugBuild)
				Add<debug_save>("debug_save");
		}

		// The whack-a-mole room: camera with mogura_camera_script over the board whose top
		// (y = 4) holds the holes moguraGame_director places at y 4.01; the pets wait below it.
		static void MoguraRoom()
		{
			GameObject cam = Camera("Main Camera", new Vector3(0f, 50f, -45f), 45f);
			cam.AddComponent<mogura_camera_script>();
			Block("Board", new Vector3(0f, 3f, 0f), new Vector3(120f, 2f, 80f));
			Add<moguraGame_director>("moguraGame_director");
		}

		static GameObject Camera(string name, Vector3 pos, float pitch)
		{
			GameObject cam = new GameObject(name);
			cam.tag = "MainCamera";
			cam.transform.position = pos;
			cam.transform.rotation = Quaternion.Euler(pitch, 0f, 0f);
			cam.AddComponent<UnityEngine.Camera>();
			cam.AddComponent<AudioListener>();
			return cam;
		}

		static void Block(string name, Vector3 pos, Vector3 size)
		{
			GameObject o = new GameObject(name);
			o.tag = "bg";
			o.transform.position = pos;
			o.AddComponent<BoxCollider>().size = size;
		}

		// The game's pet model: the first MODEL (1792) line of AssetList, as the game's IO loads it.
		static GameObject PetModel()
		{
			TextAsset list = Resources.Load<TextAsset>("AssetList");
			if (list != null)
				foreach (string line in list.text.Split('\n')) {
					string[] f = line.Trim().Split(',');
					if (f.Length >= 2 && f[0] == "1792") {
						GameObject model = Resources.Load<GameObject>(f[1]);
						if (model != null)
							return (GameObject)Object.Instantiate(model);
						break;
					}
				}
			throw new FileNotFoundException("the pet model (AssetList category 1792) is missing from Resources");
		}
	}
}
