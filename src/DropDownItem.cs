/*
 * Holds a drop-down entry's box, text label, menu and listing index.
 */
using UnityEngine;

public class DropDownItem : MonoBehaviour {
  public GameObject box;
  public TextMesh text;
  public DropDownMenu menu;
  public int listingIndex;
}
