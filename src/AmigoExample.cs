using UnityEngine;

/// <summary>
/// Screen for friends (Amigo), disabled until the main example screen turns it on; "Back to main"
/// and Escape hand control back to the menu.
/// </summary>
public class AmigoExample : MonoBehaviour {

	private Vector2 scrollPosition = Vector2.zero;

	void Awake() {
		enabled = false;
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			GameObject.Find("HSPExample").GetComponent<HSPExample>().enabled = true;
			enabled = false;
		}
	}

	void OnGUI() {
		HSPGUI.PresetGUI();
		GUILayout.Space(10);
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical();

		if (Input.touchCount > 0) {
			if (Input.GetTouch(0).phase == TouchPhase.Moved) {
				scrollPosition.y += Input.GetTouch(0).deltaPosition.y;
			}
		}
		scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.MinWidth(HSPGUI.MenuWidth));

		if (HSPGUI.Button("Back to main")) {
			GameObject.Find("HSPExample").GetComponent<HSPExample>().enabled = true;
			enabled = false;
		}

		GUILayout.EndScrollView();
		GUILayout.EndVertical();

		GUILayout.EndHorizontal();

		HSPGUI.RestoreGUI();
	}
}
