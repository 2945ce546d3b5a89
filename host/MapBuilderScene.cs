/*
 * Builds the MapBuilder scene under its own root. A hidden section template is handed to
 * GUILevelCreator, which copies it once per route part. Each light system gets a button, and every
 * system but the first gets a hidden detail panel that the More button and a PanelSignalizer point
 * at. The Go button is wired to the creator, to a Halogen dialog opener and to the scene root.
 * FindIn searches only the direct children of the given object and returns null when none has the
 * name.
 */
using UnityEngine;

/// <summary>
/// The "MapBuilder" scene: the light system of each route section is chosen before the race.
/// </summary>
public static partial class Scenes
{
	static void MapBuilderScene()
	{
		GameObject root = SceneRoot("MapBuilder");
		GameObject gui = Obj("MapBuilder GUI", root);
		gui.layer = GuiLayer;

		GameObject template = Button("Streckenteil", gui);
		DragDropDestStrecke section = template.AddComponent<DragDropDestStrecke>();
		section.lightTypeLabel = Label("Label Light Type", template);
		section.roadTypeLabel = Label("Label Road Type", template);
		// The template is hidden so that only its copies show. GUILevelCreator turns each copy on
		// with SetActiveRecursively(true).
		template.SetActiveRecursively(false);
		GUILevelCreator creator = Obj("Strecke", gui).AddComponent<GUILevelCreator>();
		creator.streckenteilPrefab = template;

		ShowMoreLichtauswahl more = Button<ShowMoreLichtauswahl>("Button More", gui);
		string[] names = { "Halogen", "Abbiegelicht", "Kurvenlicht", "AFS", "AHDG", "VHDG" };
		for (int i = 0; i < names.Length; i++)
		{
			GameObject item = Button(names[i], gui);
			// The enum is cast from the index plus one, so Halogen gets 1 and VHDG gets 6.
			item.AddComponent<Lichtsystem>().lichtsystem = (Lichtsystem.lichtsysteme)(i + 1);
			// Halogen (i == 0) gets no detail panel and no signalizer; the Halogen dialog below is
			// its only panel.
			if (i == 0) continue;
			GameObject detail = Obj("Detail " + names[i], gui);
			Label("Label Detail " + names[i], detail).text = names[i];
			detail.SetActiveRecursively(false);
			item.AddComponent<PanelSignalizer>().panel = detail;
		}
		// These lookups have to come after the loop, because the detail objects exist only once
		// the loop has made them as direct children of gui.
		more.Abbiegelicht = FindIn(gui, "Detail Abbiegelicht");
		more.Kurvenlicht = FindIn(gui, "Detail Kurvenlicht");
		more.AFS = FindIn(gui, "Detail AFS");
		more.aHDG = FindIn(gui, "Detail AHDG");
		more.vHDG = FindIn(gui, "Detail VHDG");

		GameObject dialog = Obj("Dialog Halogen", gui);
		Label("Label Dialog", dialog).text = "Halogen";
		dialog.SetActiveRecursively(false);
		PanelSignalizer opener = Obj("Dialog Opener", gui).AddComponent<PanelSignalizer>();
		opener.panel = dialog;
		LichtAuswahlCheck go = Button<LichtAuswahlCheck>("Button Go", gui);
		go.GUICreator = creator;
		go.sceneName = "Game";
		// SceneRoot(...) added this component to root, so the lookup finds it.
		go.thisroot = root.GetComponent<SceneRoot>();
		go.dialogOpener = opener;

		Label("Label Stars Left", gui).gameObject.AddComponent<ShowScore>().datenquelle = ShowScore.data.StarsInclCost;
		Label("Label Stars", gui).gameObject.AddComponent<ShowScore>().datenquelle = ShowScore.data.Stars;
	}

	static GameObject FindIn(GameObject parent, string name)
	{
		Transform t = parent.transform.FindChild(name);
		return t != null ? t.gameObject : null;
	}
}
