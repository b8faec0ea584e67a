// Customer and employee prefabs: the children, components and inspector fields Client, ClientCollider,
// EmployeeController, EmployeeContextMenu and Manager look up.
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
	static void RegisterCharacters()
	{
		// Spawner: clientMale[], clientFemale[], specialClient[], reviewerAvatar.
		Add("Client", null, () => Customer("Client"));
		Add("ClientFemale", null, () => Customer("ClientFemale"));
		Add("ClientSpecial", null, () => Customer("ClientSpecial"));
		Add("ClientReviewer", null, () => Customer("ClientReviewer"));

		foreach (string name in EmployeeAvatars)
		{
			string n = name;
			GameObject go = Add("Employees/" + n, "Employees/" + n, () => Employee(n));
			// Each employee is also stored in All under its bare avatar name.
			All[n] = go;
		}
	}

	/// <summary>An animated body: Animator and PauseMecanim on the avatar child, with the right index bone below.</summary>
	static GameObject Avatar(GameObject root, string name)
	{
		GameObject avatar = SceneKit.N(root.transform, name + ":Animator,PauseMecanim");
		// The full bone chain is built down to the right index bone.
		SceneKit.N(avatar.transform, "Armature/bind_hips/bind_spine/bind_r_shoulder/bind_r_arm/bind_r_hand/bind_r_index01");
		return avatar;
	}

	static GameObject Customer(string name)
	{
		GameObject root = SceneKit.N(null, name + ":Client,AIPath");
		root.tag = "Client";
		// Customers use tag "Client" and layer 8; employees use tag "Employee" and layer 9.
		root.layer = 8;
		Col(root, 0.3f);

		GameObject col = SceneKit.N(root.transform, "Collider:ClientCollider");
		// The child collider uses twice the root's size, 0.6 against 0.3.
		Col(col, 0.6f, true);

		Avatar(root, "MainAvatar");
		GameObject face = SceneKit.N(root.transform, "MainAvatar/Face:SkinnedMeshRenderer");

		GameObject canvas = SceneKit.N(root.transform, "Canvas:RectTransform,Canvas");
		// The world-space canvas is sized 1366 × 768.
		canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1366, 768);
		GameObject emotion = SceneKit.N(canvas.transform, "Emotion:RectTransform,Image");

		Client c = root.GetComponent<Client>();
		c.canvas = canvas.GetComponent<Canvas>();
		c.emotion = emotion.GetComponent<Image>();
		c.faceRenderer = face.GetComponent<SkinnedMeshRenderer>();
		// Six face slots, all holding the same blank texture.
		c.faces = new Texture[6];
		for (int i = 0; i < 6; i++) c.faces[i] = StandIn.BlankSprite().texture;
		c.patienceTime = 5f;
		return root;
	}

	static GameObject Employee(string name)
	{
		GameObject root = SceneKit.N(null, name + ":EmployeeController,EmployeeContextMenu");
		root.tag = "Employee";
		root.layer = 9;
		Col(root, 0.3f);
		Avatar(root, "Avatar");

		GameObject ui = SceneKit.N(root.transform, "ProgressUI:RectTransform,Canvas");
		ui.GetComponent<RectTransform>().sizeDelta = new Vector2(1366, 768);
		GameObject panel = SceneKit.N(ui.transform, "Panel:RectTransform");
		GameObject bar = SceneKit.N(panel.transform, "Bar:RectTransform");
		// The progress bar starts hidden.
		ui.SetActive(false);

		EmployeeController e = root.GetComponent<EmployeeController>();
		e.progressUI = ui;
		e.progressUIRect = panel.GetComponent<RectTransform>();
		e.progressBarRect = bar.GetComponent<RectTransform>();
		return root;
	}
}
