/*
 * Draws a battle command menu with Unity's immediate-mode GUI as up to three horizontal rows of
 * labelled buttons, and tracks which row and which button is current. Outside code drives it:
 * TurnOn shows it, IncreaseSelected and DecreaseSelected move within the active row, SetNextRow
 * fills the row below and makes it active, and DecreaseSelectedRow or ResetRow go back. Each OnGUI
 * pass slides the active row and those below it toward targets computed from their selected index,
 * then draws boxes and letter sprites scaled through the Global object's scriptUIHandler. The
 * shared fields activeRow, selected, negOffset and rowTypes tie these calls together.
 */
using UnityEngine;

public class scriptBattleMainButtons : MonoBehaviour {

	/// <summary>
	/// Button labels per menu level; Start makes three rows, and SetNextRow replaces the one below
	/// the active row.
	/// </summary>
	public string[][] rows;
	public int[] mode;
	/// <summary>
	/// Selected button index for each row; Start puts row 0 on index 3.
	/// </summary>
	public int[] selected;
	public float[] offset;
	/// <summary>
	/// Index into rows and selected of the row taking input; rows with a lower index are not drawn.
	/// </summary>
	public int activeRow;
	/// <summary>
	/// Current on-screen origin of each row, eased toward its target on every OnGUI call.
	/// </summary>
	public Vector2[] positions;

	GameObject global;
	int style;
	public Sprite[] box;
	public Sprite[] font;
	public Sprite redPointer;
	public Sprite menuKey;
	public Sprite Dilla;
	/// <summary>
	/// Number of button steps the buttons are shifted left in RenderRow; OnGUI forces it to 0 on
	/// row 0.
	/// </summary>
	public int negOffset;
	/// <summary>
	/// Smallest index DecreaseSelected will step down to: 1 on row 0, and 0 after
	/// IncreaseSelectedRow.
	/// </summary>
	public int lowerLimit = 1;
	public bool canDilla = true;

	/// <summary>
	/// Colour type per button slot, where -1 leaves the box untinted; one array is shared by every
	/// row drawn, and RenderRow draws only as many buttons as it has entries.
	/// </summary>
	int[] rowTypes;

	bool active;

	/// <summary>
	/// Finds the Global object used for sprite scaling and sets up the starting rows, each parked
	/// at 0.85 of the screen height until OnGUI moves it.
	/// </summary>
	void Start() {
		global = GameObject.FindGameObjectWithTag ("Global");

		rows = new string[][]{
				new string[]{"SWITCH", "DEFEND", "ATTACK", "ITEM", "OFFER", "FLEE"},
				new string[]{"SWITCH", "DEFEND", "ATTACK", "ITEM", "OFFER", "FLEE"},
				new string[]{"SWITCH", "DEFEND", "ATTACK", "ITEM", "OFFER", "FLEE"}
		};

		rowTypes = new int[6];
		for(int s = 0; s < rowTypes.Length; s ++) {
			rowTypes [s] = -1;
		}

		positions = new Vector2[] {
			new Vector2(0, Screen.height * 0.85f), 
			new Vector2(0, Screen.height * 0.85f), 
			new Vector2(0, Screen.height * 0.85f)
		};
		selected = new int[] {
				3, 0, 0
		};
	}

	/// <summary>
	/// Installs a as the row after the active one and makes it active, so activeRow must be at most
	/// 1. negOffset follows the length: 6 labels give 3, 4 give 2, 8 give 4, 2 give 1, one label
	/// gives 0, and longer rows leave it unchanged. IncreaseSelectedRow at the end sets the new
	/// row's selection to 0.
	/// </summary>
	public void SetNextRow(string[] a, int[] types) {
		Debug.Log ("Row to print:" + a.Length.ToString ());

		rowTypes = new int[a.Length];
		for(int s = 0; s < rowTypes.Length; s ++) {
			rowTypes [s] = -1;
		}

		if(types != null && types.Length > 0) {
			// A supplied types array is kept by reference and replaces the -1 defaults, whatever
			// its length.
			rowTypes = types;
		}
		rows [activeRow+1] = a;
		if(a.Length == 7 || a.Length == 8) {
			selected[activeRow+1] = 1;
			negOffset = a.Length-4;
		}
		if(a.Length == 5 || a.Length == 6) {
			selected[activeRow+1] = 1;
			negOffset = a.Length-3;
		}
		if(a.Length == 3 || a.Length == 4) {
			selected[activeRow+1] = 1;
			negOffset = a.Length-2;
		}
		if(a.Length == 2) {
			selected[activeRow+1] = a.Length/2-1;
			negOffset = a.Length-1;
		}
		if(a.Length == 1) {
			selected[activeRow+1] = a.Length/2-1;
			negOffset = 0;
		}
		IncreaseSelectedRow();
	}

	/// <summary>
	/// Shows the menu with six untinted type slots and no shift.
	/// </summary>
	public void TurnOn() {

		rowTypes = new int[6];
		for(int s = 0; s < rowTypes.Length; s ++) {
			rowTypes [s] = -1;
		}

		active = true;
		negOffset = 0;
	}

	public void TurnOff() {
		active = false;
	}

	/// <summary>
	/// Both branches read the same entry, so the result is just selected[activeRow].
	/// </summary>
	public int GetSelected() {
		int t = 0;
		if (rows [activeRow].Length % 2 == 0) {
			t = selected [activeRow];
		} else {
			t = selected [activeRow];
		}
		return t;
	}

	/// <summary>
	/// On row 0 the index can reach rows[0].Length, one past the last label; on deeper rows it
	/// stops at the last label.
	/// </summary>
	public void IncreaseSelected() {
		Debug.Log (rows [activeRow].Length.ToString ());
		if (activeRow != 0) {
			if(selected [activeRow] < rows[activeRow].Length-1) {
				selected [activeRow]++;
			}
		} else {
			if(selected [activeRow] < rows[activeRow].Length) {
				selected [activeRow]++;
			}
		}
	}

	/// <summary>
	/// The step down stops at lowerLimit; on row 0 the limit is then reset to 1 and the shift to 0.
	/// </summary>
	public void DecreaseSelected() {
		if (selected [activeRow] > lowerLimit) {
			selected[activeRow] -= 1;
		}
		if (activeRow == 0) {
			negOffset = 0;
			lowerLimit = 1;
		}
	}

	/// <summary>
	/// Starts the next row at its first button and lets DecreaseSelected reach index 0 there;
	/// activeRow must be below 2 beforehand.
	/// </summary>
	public void IncreaseSelectedRow() {

		activeRow ++;
		selected [activeRow] = 0;
		lowerLimit = selected[activeRow];
	}

	/// <summary>
	/// Goes back one row and clears the button types to six -1 slots; activeRow is not clamped, so
	/// callers must not call this on row 0.
	/// </summary>
	public void DecreaseSelectedRow() {
		rowTypes = new int[6];
		for(int s = 0; s < rowTypes.Length; s ++) {
			rowTypes [s] = -1;
		}

		activeRow -= 1;
		if (activeRow == 0) {
			negOffset -= 1;
		}
	}

	/// <summary>
	/// Returns to the first row without touching selections, positions or negOffset.
	/// </summary>
	public void ResetRow() {
		activeRow = 0;
	}

	/// <summary>
	/// Maps each letter, in either case, to font sprite indices 0 to 25 and a space to 26; any
	/// other character becomes -1, which RenderButton skips. For example, "Atk" gives 0, 19, 10.
	/// </summary>
	private int[] TextToFontIndex(string t) {
		int[] a = new int[t.Length];
		for (int i = 0; i < t.Length; i ++) {
			int v = -1;
			switch(t[i].ToString().ToUpper()) {
			case "A":
				v = 0;
				break;
			case "B":
				v = 1;
				break;
			case "C":
				v = 2;
				break;
			case "D":
				v = 3;
				break;
			case "E":
				v = 4;
				break;
			case "F":
				v = 5;
				break;
			case "G":
				v = 6;
				break;
			case "H":
				v = 7;
				break;
			case "I":
				v = 8;
				break;
			case "J":
				v = 9;
				break;
			case "K":
				v = 10;
				break;
			case "L":
				v = 11;
				break;
			case "M":
				v = 12;
				break;
			case "N":
				v = 13;
				break;
			case "O":
				v = 14;
				break;
			case "P":
				v = 15;
				break;
			case "Q":
				v = 16;
				break;
			case "R":
				v = 17;
				break;
			case "S":
				v = 18;
				break;
			case "T":
				v = 19;
				break;
			case "U":
				v = 20;
				break;
			case "V":
				v = 21;
				break;
			case "W":
				v = 22;
				break;
			case "X":
				v = 23;
				break;
			case "Y":
				v = 24;
				break;
			case "Z":
				v = 25;
				break;
			case " ":
				v = 26;
				break;
			}

			a[i] = v;
		}
		return a;
	}

	/// <summary>
	/// Draws one button: the box sprite box[s] tinted by type, then its label letter by letter.
	/// Style s picks the box shift ro and the text inset f as screen-width fractions; a type
	/// outside 0 to 4 draws the box in the current GUI colour, which is restored afterwards.
	/// </summary>
	private void RenderButton(string t, Vector2 v, int s, int type) {
		if (t.Length > 0) {
			int[] c = TextToFontIndex (t);
			float ro = -0.02f*Screen.width;
			if (s == 1) {
				ro = 1f*(Screen.width * 0.3f);
			}
			if(s == 2) {
				ro = Screen.width*0.4f;
			}
			if(s == 3) {
				ro = Screen.width*0.5f;
			}

			Color color2 = GUI.color;
			switch(type) {
			case 0:
				GUI.color = new Color32(118, 0, 54, 255);
				break;
			case 1:
				GUI.color = new Color32(123, 2, 13, 255);
				break;
			case 2:
				GUI.color = new Color32(0, 28, 77, 255);
				break;
			case 3:
				GUI.color = new Color32(127, 84, 0, 255);
				break;
			case 4:
				GUI.color = new Color32(19, 91, 0, 255);
				break;
			}
			GUI.DrawTexture (new Rect (v.x+ro, v.y-0.02f, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(box[s].texture)*Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(box[s].texture)*Screen.height), box[s].texture);
			GUI.color = color2;
			// Integer division: a six-letter label gives 3, so the first glyph starts three scaled
			// glyph widths left of the inset, and each later glyph follows the previous one by its
			// own width times 1.2.
			float charWidth = c.Length/2;
			float lastT = -99;
			for(int j = 0; j < c.Length; j ++) {
				int a = c[j];
				if(a >= font.Length) {
					a = font.Length-1;
				}
				if(a < 0) {
					continue;
				}
				float xOffset = 0;

				if(lastT == -99) {
					xOffset = (j-charWidth)*(global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(font[a].texture.width)*Screen.width*1.2f);
					lastT = xOffset+(global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(font[a].texture.width)*Screen.width*1.2f);
				} else {
					xOffset = lastT;
					lastT = lastT+(global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(font[a].texture.width)*Screen.width*1.2f);
				}

				float f = Screen.width * 0.09f;
				if (s == 1) {
					f = Screen.width * 0.15f;
				}
				if(s == 2) {
					f = Screen.width * 0.19f;
				}
				if(s == 3) {
					f = Screen.width * 0.25f;
				}
				GUI.DrawTexture (new Rect (v.x+ro+f+xOffset, v.y + Screen.height * 0.022f, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(font[c[j]].texture)*Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(font[c[j]].texture)*Screen.height), font[c[j]].texture);
			}
		}
	}

	/// <summary>
	/// Places button a at middle.x plus (a - negOffset - offsetForSpacing) style-dependent steps;
	/// style 0 below row 0 shifts two steps right. With negOffset 3 and style 0 on row 0, button 0
	/// sits 0.6 screen widths left of middle.x.
	/// </summary>
	private void RenderRow(string[] items, Vector2 middle, int style, int[] types) {
		float xFinal = 0;
		int offsetForSpacing = 0;
		for(int a = 0; a < items.Length; a ++) {
			xFinal = Screen.width * 0.2f;
			if(style == 0 && activeRow != 0) {
				offsetForSpacing = -2;
			}
			if(style == 1) {
				xFinal = Screen.width * 0.33f;
			}
			if(style == 2) {
				xFinal = Screen.width * 0.4f;
				offsetForSpacing = 0;
			}
			if(style == 3) {
				xFinal = Screen.width * 0.55f;
				offsetForSpacing = 0;
			}

			if(a <= types.Length-1) {
				RenderButton (items[a], new Vector2(middle.x+((a-(negOffset+offsetForSpacing))*xFinal), middle.y), style, types[a]);
			}
		}
	}

	/// <summary>
	/// Runs only while active; draws the active row and every row below it, then the red pointer
	/// and, if all three flags on the parent scriptBattle allow it, the Dilla icon at the top left.
	/// </summary>
	void OnGUI() {
		if (active) {
			if (activeRow == 0) {
				negOffset = 0;
			}
			for (int i = 0; i < rows.Length; i++) {
				if (i >= activeRow) {
					Vector2 target = new Vector2 (-10, -10);
					float offset = 0;
					float offset2 = 0;
					style = 0;
					// Style becomes 1 if any label is longer than 6 characters and 2 if one is
					// longer than 8, widening the step between buttons.
					for (int j = 0; j < rows [i].Length; j ++) {
						if (rows[i][j].Length > 6 && style == 0) {
							style = 1;
						}
						if (rows[i][j].Length > 8 && style == 1) {
							style = 2;
						}
					}
					int middle = rows [i].Length;
					// The division is integer before the cast, so 5 labels give 2. A row of 6
					// labels in style 0 gets offset 0 with index 3 and -0.2 screen widths with
					// index 4.
					int middle2 = Mathf.FloorToInt ((float)(middle / 2));
					middle2 -= selected[i];
					float step = Screen.width * 0.2f;
					if (style == 1) {
						step = Screen.width * 0.33f;
					} else if (style == 2) {
						step = Screen.width * 0.42f;
						offset2 = 0.16f;
					}
					offset = middle2 * step - (Screen.width * offset2);
					if (i == activeRow) {
						target = new Vector2(offset, Screen.height*0.85f);
					}
					if (i > activeRow) {
						int order = i - activeRow;
						// Rows below the active one stack 0.18 screen heights lower per level.
						target = new Vector2(offset, (Screen.height * 0.85f + (order*(Screen.height*0.18f))));
					}
					// Moves at most 2000 times deltaTime pixels per call; Unity may call OnGUI
					// more than once per frame, and each call advances the slide.
					Vector2 newRowPos = Vector2.MoveTowards (positions[i], target, 2000f * Time.deltaTime);
					RenderRow (rows [i], newRowPos, style, rowTypes);
					positions [i] = newRowPos;
				}
			}
			GUI.DrawTexture (new Rect (Screen.width * 0.487f, Screen.height * 0.79f, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(redPointer.texture.width)*Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(redPointer.texture)*Screen.height), redPointer.texture);
			if (GetComponentInParent<scriptBattle> ().playerDilla) {
				if (!GetComponentInParent<scriptBattle> ().playerDillaUsed) {
					if (GetComponentInParent<scriptBattle> ().canDilla) {
						GUI.DrawTexture (new Rect (Screen.width * -0.08f, Screen.height * -0.03f, global.GetComponent<scriptUIHandler>().GetDrawRatioWidth(Dilla.texture.width)*Screen.width, global.GetComponent<scriptUIHandler>().GetDrawRatioHeight(Dilla.texture)*Screen.height), Dilla.texture);
					}
				}
			}
		}
	}
}
