/*
 * Handles a light system dropped onto one route section. Both the section's current choice and the
 * dropped one are converted to LightManager.LightSystem through GameState. Only if
 * GameState.SwitchLights accepts the change does the code adjust starsCost, store the new light in
 * the route entry at abschnittNr and show its translated name.
 */
using UnityEngine;

/// <summary>
/// One route section before the race: takes a dropped light system when the stars allow it.
/// </summary>
public class DragDropDestStrecke : MonoBehaviour
{
	public int abschnittNr;
	public Lichtsystem.lichtsysteme lichtsystemAuswahl = Lichtsystem.lichtsysteme.none;
	public UILabel lightTypeLabel;
	public UILabel roadTypeLabel;

	public void SetLightType(string text)
	{
		lightTypeLabel.text = text;
	}

	void OnDrop(GameObject go)
	{
		Lichtsystem item = go.GetComponent<Lichtsystem>();
		// Dropped objects without a Lichtsystem component are ignored.
		if (item == null) return;

		GameState state = GameState.instance;
		LightManager.LightSystem oldLight = state.ConvertEnum(lichtsystemAuswahl);
		LightManager.LightSystem newLight = state.ConvertEnum(item.lichtsystem);
		// On a false result nothing changes, so stars, route entry and label keep the earlier
		// choice.
		if (!state.SwitchLights(oldLight, newLight)) return;

		// The earlier choice is refunded and the new one charged.
		state.starsCost += state.GetStarCost(newLight) - state.GetStarCost(oldLight);
		state.route[abschnittNr].lightMode = newLight;
		lichtsystemAuswahl = item.lichtsystem;
		SetLightType(LanguageManager.instance.GetText(TextKey(newLight)));
	}

	private static string TextKey(LightManager.LightSystem light)
	{
		switch (light)
		{
		case LightManager.LightSystem.TurnLight: return "Abbiegelicht";
		case LightManager.LightSystem.CurveLight: return "Kurvenlicht";
		case LightManager.LightSystem.AFS: return "Adaptives Frontlichtsystem";
		case LightManager.LightSystem.aHDG: return "Adaptive Hell-Dunkel-Grenze";
		case LightManager.LightSystem.vHDG: return "Blendfreies Fernlicht";
		// Any other value, None included, falls back to the Halogen key.
		default: return "Halogen";
		}
	}
}
