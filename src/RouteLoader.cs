/*
 * Reads level definitions from the LevelData text resource and keeps the sections of one chosen
 * level. LoadXMLFile must run first; it fills fixed arrays of 256 entries, which GetRoute and
 * GetScoreRequirements then read.
 */
using UnityEngine;
using System.Xml;


public class RouteLoader
{

	private int sectionNumber;
	private RouteSectionContainer[] sections;
	private int[] pointsRequired;

	public int GetRouteLength ()
	{
		return sectionNumber;
	}

	public RouteSectionContainer[] GetRoute ()
	{
		// Copies the filled entries into an array of exact length; the section objects themselves
		// are shared.
		RouteSectionContainer[] ret = new RouteSectionContainer[sectionNumber];
		for (int i=0; i<sectionNumber; i++)
			ret [i] = sections [i];
		return ret;
	}
	
	public int[] GetScoreRequirements ()
	{
		// Returns the internal array indexed by level id, holding 0 for levels without the
		// attribute.
		return pointsRequired;
	}

	public void LoadXMLFile (string xmlFile, int level)
	{
		sections = new RouteSectionContainer[256];
		sectionNumber = 0;
		pointsRequired = new int[256];
		string dataPath = "LevelData";

		TextAsset asset = (TextAsset)Resources.Load (dataPath, typeof(TextAsset));
		XmlDocument xmlDocument = new XmlDocument ();
		// A null resolver keeps the parser from fetching external DTDs or entities.
		xmlDocument.XmlResolver = null;
		xmlDocument.LoadXml (asset.text);
		// Iterates the second top-level node, which is the root element when the text starts with
		// an XML declaration.
		foreach (XmlNode node in xmlDocument.ChildNodes[1]) {
			switch (node.Name) {
			case "level":
				
				// Score requirements are stored for every level, not only the loaded one, and ids
				// must be below 256.
				int id = System.Convert.ToInt32 (node.Attributes ["id"].Value);
				if(node.Attributes["pointsRequired"] != null)
				{
					pointsRequired[id]  = System.Convert.ToInt32(node.Attributes["pointsRequired"].Value);
				}


				if (id == level) {
					Debug.Log ("Node:" + node.Name.ToString () + ":" + id);
					foreach (XmlNode childNode in node.ChildNodes) {
						string roadType = string.Empty;
						switch (childNode.Name) {
						case "section":
						               int sectionDifficulty = 0;

							if (childNode.Attributes ["difficulty"] != null) {
								sectionDifficulty = System.Convert.ToInt32 (childNode.Attributes ["difficulty"].Value);
							}
							// A section without a type or with an unknown one is skipped;
							// difficulty defaults to 0.
							if (childNode.Attributes ["type"] != null) {
								roadType = childNode.Attributes ["type"].Value;
								switch (roadType) {
								case "city":
									// City comes from the container's default road type; light
									// mode stays None for every section.
									sections [sectionNumber] = new RouteSectionContainer () {
                                        
										difficulty = sectionDifficulty
									};
									sectionNumber++;
									break;
								
								case "motorway":
									sections [sectionNumber] = new RouteSectionContainer () {
										roadType = RoadBuilder.RoadType.Motorway,
										difficulty = sectionDifficulty
									};
									sectionNumber++;
									break;
								case "country":
									sections [sectionNumber] = new RouteSectionContainer () {
										roadType = RoadBuilder.RoadType.Country,
										difficulty = sectionDifficulty
									};
									sectionNumber++;
									break;
								case "countryhills":
									sections [sectionNumber] = new RouteSectionContainer () {
										roadType = RoadBuilder.RoadType.CountryHills,
										difficulty = sectionDifficulty
									};
									sectionNumber++;
									break;

								}
							}
							Debug.Log ("Node:" + childNode.Name + ":" + roadType);
								break;
						}
					}
				}		
				break;
			}
		}
		// Length here is the fixed capacity of 256, not the section count.
		Debug.Log ("loader:" + sections.ToString () + ":" + sections.Length);
	}
}
