/*
 * Shows a part's name and tints the part red while the cursor is over it. OnMouseEnter looks the
 * object's name up in the FuncPara dictionary for the current language, sets the shared tip text
 * and flag, and swaps every material for FuncPara.mat_red, keeping the originals. OnMouseExit
 * clears the flag and restores the originals.
 */
using UnityEngine;

public class PartsTips : MonoBehaviour
{
		private Material[] oldMaterials;

		#region Unity Event Functions

		private void OnMouseEnter ()
		{
				if (FuncPara.componentTips && gameObject.GetComponent<Renderer> ().isVisible && FuncPara.componentsDic.ContainsKey (gameObject.name)) {
						if (!PlatformLanguage.IsEnglish) {
								FuncPara.componentString = FuncPara.componentsDic [gameObject.name];
						} else {
								// Only componentsDic is checked above, so the English dictionary
								// must hold the same name or the indexer throws.
								FuncPara.componentString = FuncPara.componentsDic_Eng [gameObject.name];
						}
						TipsWindow.ComponentsFormat ();
						FuncPara.componentDisplay = true;
						oldMaterials = gameObject.GetComponent<Renderer> ().materials;
						Material[] newMaterials = new Material[oldMaterials.Length];
						for (int i=0; i<oldMaterials.Length; i++) {
								newMaterials [i] = FuncPara.mat_red;
						}
						gameObject.GetComponent<Renderer> ().materials = newMaterials;
				}
		}

		private void OnMouseExit ()
		{
			
				FuncPara.componentDisplay = false;
				// The originals are restored only when the material count is unchanged and the
				// first material is the red material or has its instanced name.
				Material[] currentMaterials = gameObject.GetComponent<Renderer> ().sharedMaterials;
				if (oldMaterials != null && currentMaterials.Length == oldMaterials.Length && (currentMaterials[0] == FuncPara.mat_red || currentMaterials[0].name=="red (Instance)")) {
						gameObject.GetComponent<Renderer> ().materials = oldMaterials;
				}
		}
		#endregion
}
