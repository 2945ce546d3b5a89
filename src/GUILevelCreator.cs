/*
 * Lays out the route sections at Start. It loads the level into GameState and clears starsCost.
 * For each route part it clones the hidden template, switches it on 120 units right of the
 * previous one, gives it its index and fills its road-type label with translated text.
 */
using UnityEngine;

/// <summary>
/// Loads the current level's route and shows one section per part of it.
/// </summary>
public class GUILevelCreator : MonoBehaviour
{
	public GameObject streckenteilPrefab;
	public float spacing = 120f;
	public DragDropDestStrecke[] strechenteile;

	void Start()
	{
		GameState state = GameState.instance;
		state.LoadLevel();
		state.starsCost = 0;
		strechenteile = new DragDropDestStrecke[state.route.Length];
		for (int i = 0; i < state.route.Length; i++)
		{
			GameObject go = Instantiate(streckenteilPrefab) as GameObject;
			go.name = "Strecke " + (i + 1);
			go.transform.parent = transform;
			go.transform.localPosition = new Vector3(i * spacing, 0, 0);
			go.SetActiveRecursively(true);
			DragDropDestStrecke strecke = go.GetComponent<DragDropDestStrecke>();
			strecke.abschnittNr = i;
			strecke.roadTypeLabel.text = LanguageManager.instance.GetText(RoadTypeKey(state.route[i].roadType));
			strecke.SetLightType(string.Empty);
			strechenteile[i] = strecke;
		}
	}

	static string RoadTypeKey(RoadBuilder.RoadType type)
	{
		switch (type)
		{
		case RoadBuilder.RoadType.Country: return "Landstraße";
		case RoadBuilder.RoadType.CountryHills: return "Gebirge";
		case RoadBuilder.RoadType.Motorway: return "Autobahn";
		default: return "Stadt";
		}
	}
}
