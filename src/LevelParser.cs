/*
 * Reads one level's XML from Resources into the LevelData singleton. readLevel first clears
 * LevelData, then copies the settings attributes. It walks each section in turn (active elements,
 * goals, inactive cells, covers, matrix elements, holders) and appends values through LevelData's
 * add methods in document order. If the text asset is absent, it logs an error and LevelData stays
 * cleared.
 */
using UnityEngine;
using System.Xml;

public class LevelParser : MonoBehaviour {
	void Start () {
		if (!ProjectSettings.instance.isEditor) {
						
				}
	}

	/// <summary>
	/// Must run after LevelData.Awake has set the instance; the resource path is Levels/level_ plus
	/// the number, so level 7 loads Levels/level_7.
	/// </summary>
	public static void readLevel (int levelIndex) {
		LevelData.instance.clearData();
		TextAsset levelData = (TextAsset)Resources.Load ("Levels/level_" + levelIndex.ToString());
		XmlDocument xmlDocument = new XmlDocument();
		// With no resolver, external DTDs or entities referenced by the XML are not fetched.
		xmlDocument.XmlResolver = null;

		if (ProjectSettings.instance.isEditor) {
				try {
				} catch {
						Application.LoadLevel ("GamePlayScene");
				}
		}

		if (levelData != null) {
			if (!ProjectSettings.instance.isEditor)
				xmlDocument.LoadXml (levelData.text);

			// Only the first settings element is read; a missing required attribute throws when
			// .Value is taken, and a non-numeric value throws in int.Parse.
			XmlNodeList settings = xmlDocument.GetElementsByTagName ("settings");
			string movesString = settings [0].Attributes ["movesCount"].Value;
			LevelData.instance.movesCount = int.Parse (movesString);
			string oneStarCountString = settings [0].Attributes ["oneStarCount"].Value;
			LevelData.instance.oneStarCount = int.Parse (oneStarCountString);
			string twoStarCountString = settings [0].Attributes ["twoStarCount"].Value;
			LevelData.instance.twoStarCount = int.Parse (twoStarCountString);
			string threeStarCountString = settings [0].Attributes ["threeStarCount"].Value;
			LevelData.instance.threeStarCount = int.Parse (threeStarCountString);

			// dirtyPercents is optional: any failure, whether missing or malformed, leaves it at
			// 0.
			try {
					string dirtyPercentString = settings[0].Attributes ["dirtyPercents"].Value;					
					LevelData.instance.dirtyPercents = int.Parse (dirtyPercentString);
			} catch {
					LevelData.instance.dirtyPercents = 0;
			}

			string width = settings [0].Attributes ["width"].Value;
			LevelData.instance.matrixWidth = int.Parse (width);
			string height = settings [0].Attributes ["height"].Value;
			LevelData.instance.matrixHeight = int.Parse (height);
			string isBoss = settings [0].Attributes ["isBoss"].Value;


			// GetElementsByTagName matches every activeElements element anywhere in the document,
			// so several such sections would all be merged.
			XmlNodeList activeElementsNodeList = xmlDocument.GetElementsByTagName ("activeElements");
			foreach (XmlNode activeElementsNode in activeElementsNodeList) {
				XmlNodeList allElementsNodeList = activeElementsNode.ChildNodes;
				foreach (XmlNode element in allElementsNodeList) {
					XmlNodeList elementDataNodeList = element.ChildNodes;
					int type = 0;
					int chance = 0;
					// An unparsable type stays 0 via TryParse, while an unparsable chance throws.
					foreach (XmlNode data in elementDataNodeList) {
						if (data.Name == "type") {	
							int.TryParse(data.InnerText, out type);
						}
						if (data.Name == "chance") {
							chance = int.Parse (data.InnerText);
						}
					}
					// Entries with zero or negative chance are dropped entirely, so the type and
					// chance lists keep the same length.
					if (chance > 0) {
						LevelData.instance.addActiveElementType (type);
						LevelData.instance.addActiveElementChance (chance);
					}
				}
			}


			XmlNodeList goalNodeList = xmlDocument.GetElementsByTagName ("goalElements");
			foreach (XmlNode goalElementsNode in goalNodeList) {
				XmlNodeList allGoalElementsNodeList = goalElementsNode.ChildNodes;
				foreach (XmlNode element in allGoalElementsNodeList) {
					XmlNodeList elementDataNodeList = element.ChildNodes;
					int goalCount = 0;
					// Type defaults to -1 if missing; a goal is kept only when goalCount is above
					// 0, so goalCount 0 for type 3 adds nothing.
					int type = -1;
					foreach (XmlNode data in elementDataNodeList) {
						if (data.Name == "type") {	
							int.TryParse(data.InnerText, out type);
						}
						if (data.Name == "goalCount") {
							int.TryParse(data.InnerText, out goalCount);
						}
					}
					if (goalCount > 0) {
						LevelData.instance.addElementGoalType (type);
						LevelData.instance.addElementGoalCount (goalCount);
					}
				}
			}

			XmlNodeList inactiveCellsNodeList = xmlDocument.GetElementsByTagName ("inactiveCells");
			foreach (XmlNode inactiveCellsNode in inactiveCellsNodeList) {
				XmlNodeList allCellsNodeList = inactiveCellsNode.ChildNodes;
				foreach (XmlNode cell in allCellsNodeList) {
					XmlNodeList cellIndexNodeList = cell.ChildNodes;
					foreach (XmlNode index in cellIndexNodeList) {
						// Only children named index count; each one adds one inactive cell.
						if (index.Name == "index") {
							LevelData.instance.addInactiveCells (int.Parse (index.InnerText));
						}
					}
				}
			}


			XmlNodeList cellsCoverNodeList = xmlDocument.GetElementsByTagName ("cellsCover");
			foreach (XmlNode cellsCoverNode in cellsCoverNodeList) {
				XmlNodeList allCellsCoverNodeList = cellsCoverNode.ChildNodes;
				foreach (XmlNode cellCover in allCellsCoverNodeList) {
					XmlNodeList cellCoverIndexNodeList = cellCover.ChildNodes;
					// Index and coverType are appended independently, so the two lists line up
					// only if every cellCover has exactly one of each.
					foreach (XmlNode data in cellCoverIndexNodeList) {
						if (data.Name == "index") {
							LevelData.instance.addCoverIndex (int.Parse (data.InnerText));
						}
						if (data.Name == "coverType") {
							LevelData.instance.addCoverType (int.Parse (data.InnerText));
						}
					}
				}
			}

			XmlNodeList elementsOnMatrixNodeList = xmlDocument.GetElementsByTagName ("elementsOnMatrix");
			foreach (XmlNode elementsOnMatrixNode in elementsOnMatrixNodeList) {
				XmlNodeList allElementsOnMatrixNodeList = elementsOnMatrixNode.ChildNodes;
				foreach (XmlNode element in allElementsOnMatrixNodeList) {
					XmlNodeList elementDataNodeList = element.ChildNodes;
					// Same pairing rule as covers: a matrix element lacking index or type shifts
					// every later pairing.
					foreach (XmlNode data in elementDataNodeList) {
						if (data.Name == "type") {
							LevelData.instance.addElementTypeOnMatrix (int.Parse (data.InnerText));
						}
						if (data.Name == "index") {
							LevelData.instance.addElementIndexOnMatrix (int.Parse (data.InnerText));
						}
					}
				}
			}

			XmlNodeList elementsHoldersNodeList = xmlDocument.GetElementsByTagName ("elementsHolders");
			foreach (XmlNode elementsHoldersNode in elementsHoldersNodeList) {
				XmlNodeList allHoldersNodeList = elementsHoldersNode.ChildNodes;
				foreach (XmlNode holder in allHoldersNodeList) {
					XmlNodeList holderDataNodeList = holder.ChildNodes;
					// Holders follow the same parallel-list rule, pairing index and type by append
					// order.
					foreach (XmlNode data in holderDataNodeList) {
						if (data.Name == "index") {
							LevelData.instance.addHolderIndex (int.Parse (data.InnerText));
						}
						if (data.Name == "holderType") {
							LevelData.instance.addHolderType (int.Parse (data.InnerText));
						}
					}
				}
			}
		} else {
			Debug.LogError ("XML load error");
		}
	}
	
	void Update () {
	
	}
}
