/*
 * Keeps the stock of eight monster piece kinds, A1 to A4 and B1 to B4, and shows it on a panel.
 * Awake waits for the Play asset bundle, then instantiates one piece object per kind under
 * piecePanel. Load also waits for that before it lays out the kinds the stage enables and sets the
 * counts from stage.pieces. Counts live in eight int fields read through GetCount, GetCounts and
 * GetTotalCount. AddPiece raises them after a half-second effect, and RemovePiece lowers them.
 * Invalidate redraws every count label and dims kinds whose count is zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PieceSystem : MonoBehaviour {

    /// <summary>
    /// Canvas width that UpdateLayout splits in two: A pieces fill the left half, B pieces the
    /// right.
    /// </summary>
    private const int REFERENCE_RESOLUTION_WIDTH = 1080;

    /// <summary>
    /// LoadMonster parents every instantiated piece object here.
    /// </summary>
    public GameObject piecePanel;
	/// <summary>
	/// One count label per kind; Invalidate writes and colors them, and UpdateLayout shows, hides
	/// and positions them.
	/// </summary>
	public Text monsterA1CountText;
	public Text monsterA2CountText;
	public Text monsterA3CountText;
	public Text monsterA4CountText;
	public Text monsterB1CountText;
	public Text monsterB2CountText;
	public Text monsterB3CountText;
	public Text monsterB4CountText;

	/// <summary>
	/// Instantiated piece objects, null until LoadMonsters runs; AddPiece checks for null before
	/// playing its effect.
	/// </summary>
	private Monster monsterA1Monster;
	private Monster monsterA2Monster;
	private Monster monsterA3Monster;
	private Monster monsterA4Monster;
	private Monster monsterB1Monster;
	private Monster monsterB2Monster;
	private Monster monsterB3Monster;
	private Monster monsterB4Monster;

	/// <summary>
	/// Taken from the piece objects so Invalidate can dim them; Invalidate dereferences them, so it
	/// needs LoadMonsters to have run.
	/// </summary>
	private SpriteRenderer monsterA1SpriteRenderer;
	private SpriteRenderer monsterA2SpriteRenderer;
	private SpriteRenderer monsterA3SpriteRenderer;
	private SpriteRenderer monsterA4SpriteRenderer;
	private SpriteRenderer monsterB1SpriteRenderer;
	private SpriteRenderer monsterB2SpriteRenderer;
	private SpriteRenderer monsterB3SpriteRenderer;
	private SpriteRenderer monsterB4SpriteRenderer;

	/// <summary>
	/// Alpha 0.3 marks a kind with a count of zero; alpha 1 marks any other count.
	/// </summary>
	private static Color monsterColorOpaque = new Color(1f,1f,1f,1f);
	private static Color monsterColorHalfTransparent = new Color(1f,1f,1f,0.3f);
	private static Color textColorOpaque =  new Color(0f,0f,0f,1f);
	private static Color textColorHalfTransparent =  new Color(0f,0f,0f,0.3f);

	/// <summary>
	/// Stock per kind, in the A1 to B4 order that stage.pieces, GetCounts and enablePieces share.
	/// </summary>
	private int monsterA1Count;
	private int monsterA2Count;
	private int monsterA3Count;
	private int monsterA4Count;
	private int monsterB1Count;
	private int monsterB2Count;
	private int monsterB3Count;
	private int monsterB4Count;

	/// <summary>
	/// Enabled piece objects and their labels per group, in kind order; index i of a monster list
	/// pairs with index i of the matching text list.
	/// </summary>
	private List<GameObject> enableMonsterAMonsters;
	private List<GameObject> enableMonsterACountTexts;
	private List<GameObject> enableMonsterBMonsters;
	private List<GameObject> enableMonsterBCountTexts;

	/// <summary>
	/// Set after LoadMonsters has created all eight objects and renderers; LoadAfterLoadMonsters
	/// polls it.
	/// </summary>
	private bool isMonsterLoaded;

	/// <summary>
	/// Overwritten by each Awake, so GetInstance returns the last PieceSystem awoken, or null
	/// before any.
	/// </summary>
	public static PieceSystem instance;
	public static PieceSystem GetInstance() {
		return instance;
	}
	private void Awake() {
		enableMonsterAMonsters = new List<GameObject>();
		enableMonsterACountTexts = new List<GameObject>();
		enableMonsterBMonsters = new List<GameObject>();
		enableMonsterBCountTexts = new List<GameObject>();
		instance = this;
        // The callback runs LoadMonsters before it raises the flag, so anyone seeing
        // isMonsterLoaded true finds every object and renderer in place.
        StartCoroutine(AssetBundleLoader.GetInstance().WhenLoaded(AssetBundleLoader.AssetType.Play, () => {
			LoadMonsters();
			isMonsterLoaded = true;
        }));
    }

	/// <summary>
	/// Reads counts in A1, A2, A3, A4, B1, B2, B3, B4 order and needs at least eight entries; extra
	/// entries are ignored.
	/// </summary>
	private void SetMonstersCount(int[] table) {
		this.monsterA1Count = table [0];
		this.monsterA2Count = table [1];
		this.monsterA3Count = table [2];
		this.monsterA4Count = table [3];
		this.monsterB1Count = table [4];
		this.monsterB2Count = table [5];
		this.monsterB3Count = table [6];
		this.monsterB4Count = table [7];
		this.Invalidate ();
	}

	private void LoadMonsters(){
		// Every piece starts at x = -10000, far to the left, until UpdateLayout places the enabled
		// ones.
		Vector3 anchoredPosition = new Vector3 (-10000, 0, 0);
		Vector3 scale = new Vector3 (1f, 1f, 1f);
		monsterA1Monster = LoadMonster("MonsterA1PieceItem", ref anchoredPosition, ref scale);
		monsterA2Monster = LoadMonster("MonsterA2PieceItem", ref anchoredPosition, ref scale);
		monsterA3Monster = LoadMonster("MonsterA3PieceItem", ref anchoredPosition, ref scale);
		monsterA4Monster = LoadMonster("MonsterA4PieceItem", ref anchoredPosition, ref scale);
		monsterB1Monster = LoadMonster("MonsterB1PieceItem", ref anchoredPosition, ref scale);
		monsterB2Monster = LoadMonster("MonsterB2PieceItem", ref anchoredPosition, ref scale);
		monsterB3Monster = LoadMonster("MonsterB3PieceItem", ref anchoredPosition, ref scale);
		monsterB4Monster = LoadMonster("MonsterB4PieceItem", ref anchoredPosition, ref scale);

		this.monsterA1SpriteRenderer = monsterA1Monster.GetComponent<SpriteRenderer> ();
		this.monsterA2SpriteRenderer = monsterA2Monster.GetComponent<SpriteRenderer> ();
		this.monsterA3SpriteRenderer = monsterA3Monster.GetComponent<SpriteRenderer> ();
		this.monsterA4SpriteRenderer = monsterA4Monster.GetComponent<SpriteRenderer> ();
		this.monsterB1SpriteRenderer = monsterB1Monster.GetComponent<SpriteRenderer> ();
		this.monsterB2SpriteRenderer = monsterB2Monster.GetComponent<SpriteRenderer> ();
		this.monsterB3SpriteRenderer = monsterB3Monster.GetComponent<SpriteRenderer> ();
		this.monsterB4SpriteRenderer = monsterB4Monster.GetComponent<SpriteRenderer> ();
	}

    /// <summary>
    /// Reparents the new object under piecePanel before setting anchoredPosition3D and localScale,
    /// so both end up relative to the panel rather than the world position passed to Instantiate.
    /// The object needs a RectTransform and a Monster component; the ref parameters are only read.
    /// </summary>
    private Monster LoadMonster(string name, ref Vector3 anchoredPosition, ref Vector3 scale) {
        var orig = (GameObject)AssetBundleLoader.GetInstance().LoadObject(name);
        var obj = Instantiate(orig, anchoredPosition, Quaternion.identity);
        var rectTransform = obj.GetComponent<RectTransform>();
        rectTransform.SetParent(piecePanel.transform);
        rectTransform.anchoredPosition3D = anchoredPosition;
        rectTransform.localScale = scale;
        return obj.GetComponent<Monster>();
    }

	/// <summary>
	/// Writes every count and picks colors per kind. For example, A2 at 0 and B1 at 3 give A2 a
	/// dimmed label and sprite and B1 opaque ones.
	/// </summary>
	private void Invalidate() {
		this.monsterA1CountText.text = monsterA1Count.ToString();
		this.monsterA2CountText.text = monsterA2Count.ToString();
		this.monsterA3CountText.text = monsterA3Count.ToString();
		this.monsterA4CountText.text = monsterA4Count.ToString();
		this.monsterB1CountText.text = monsterB1Count.ToString();
		this.monsterB2CountText.text = monsterB2Count.ToString();
		this.monsterB3CountText.text = monsterB3Count.ToString();
		this.monsterB4CountText.text = monsterB4Count.ToString();
		if (monsterA1Count == 0) {
			this.monsterA1CountText.color = textColorHalfTransparent;
			this.monsterA1SpriteRenderer.color = monsterColorHalfTransparent;
		} else {
			this.monsterA1CountText.color = textColorOpaque;
			this.monsterA1SpriteRenderer.color = monsterColorOpaque;
		}
		if (monsterA2Count == 0) {
			this.monsterA2CountText.color = textColorHalfTransparent;
			this.monsterA2SpriteRenderer.color = monsterColorHalfTransparent;
		} else {
			this.monsterA2CountText.color = textColorOpaque;
			this.monsterA2SpriteRenderer.color = monsterColorOpaque;
		}
		if (monsterA3Count == 0) {
			this.monsterA3CountText.color = textColorHalfTransparent;
			this.monsterA3SpriteRenderer.color = monsterColorHalfTransparent;
		} else {
			this.monsterA3CountText.color = textColorOpaque;
			this.monsterA3SpriteRenderer.color = monsterColorOpaque;
		}
		if (monsterA4Count == 0) {
			this.monsterA4CountText.color = textColorHalfTransparent;
			this.monsterA4SpriteRenderer.color = monsterColorHalfTransparent;
		} else {
			this.monsterA4CountText.color = textColorOpaque;
			this.monsterA4SpriteRenderer.color = monsterColorOpaque;
		}
		if (monsterB1Count == 0) {
			this.monsterB1CountText.color = textColorHalfTransparent;
			this.monsterB1SpriteRenderer.color = monsterColorHalfTransparent;
		} else {
			this.monsterB1CountText.color = textColorOpaque;
			this.monsterB1SpriteRenderer.color = monsterColorOpaque;
		}
		if (monsterB2Count == 0) {
			this.monsterB2CountText.color = textColorHalfTransparent;
			this.monsterB2SpriteRenderer.color = monsterColorHalfTransparent;
		} else {
			this.monsterB2CountText.color = textColorOpaque;
			this.monsterB2SpriteRenderer.color = monsterColorOpaque;
		}
		if (monsterB3Count == 0) {
			this.monsterB3CountText.color = textColorHalfTransparent;
			this.monsterB3SpriteRenderer.color = monsterColorHalfTransparent;
		} else {
			this.monsterB3CountText.color = textColorOpaque;
			this.monsterB3SpriteRenderer.color = monsterColorOpaque;
		}
		if (monsterB4Count == 0) {
			this.monsterB4CountText.color = textColorHalfTransparent;
			this.monsterB4SpriteRenderer.color = monsterColorHalfTransparent;
		} else {
			this.monsterB4CountText.color = textColorOpaque;
			this.monsterB4SpriteRenderer.color = monsterColorOpaque;
		}
	}

	/// <summary>
	/// Returns at once; layout and counts follow in a coroutine once the piece objects exist.
	/// </summary>
	public void Load(Stage stage) {
		StartCoroutine (LoadAfterLoadMonsters (stage));
	}

	IEnumerator LoadAfterLoadMonsters (Stage stage) {
		// Polls each frame until the bundle callback has made the pieces; UpdateLayout and
		// Invalidate both dereference them.
		while (!isMonsterLoaded) {
			yield return null;
		}
		// stage.enablePieces must hold exactly eight entries, or UpdateLayout throws before the
		// counts are set.
		UpdateLayout (stage.enablePieces);
		this.SetMonstersCount (stage.pieces);
	}

	/// <summary>
	/// Sets only the counts, without waiting for the pieces or redoing the layout; Invalidate
	/// touches the sprite renderers, so it needs LoadMonsters to have run.
	/// </summary>
	public void LoadHistory(Stage stage){
		this.SetMonstersCount(stage.pieces);
	}

	/// <summary>
	/// Any type outside the eight kinds gives 0, which PieceItem.IsDraggable reads as not
	/// draggable.
	/// </summary>
	public int GetCount(GridItemType type){
		int count = 0;
		switch (type) {
			case GridItemType.MonsterA1:
				count = monsterA1Count;
				break;
			case GridItemType.MonsterA2:
				count = monsterA2Count;
				break;
			case GridItemType.MonsterA3:
				count = monsterA3Count;
				break;
			case GridItemType.MonsterA4:
				count = monsterA4Count;
				break;
			case GridItemType.MonsterB1:
				count = monsterB1Count;
				break;
			case GridItemType.MonsterB2:
				count = monsterB2Count;
				break;
			case GridItemType.MonsterB3:
				count = monsterB3Count;
				break;
			case GridItemType.MonsterB4:
				count = monsterB4Count;
				break;
			default:
				break;
		}
		return count;
	}

	/// <summary>
	/// Builds a new array in the order SetMonstersCount reads, so the result can be fed back to it.
	/// </summary>
	public int[] GetCounts(){
		return new int[]{
			this.monsterA1Count,
			this.monsterA2Count,
			this.monsterA3Count,
			this.monsterA4Count,
			this.monsterB1Count,
			this.monsterB2Count,
			this.monsterB3Count,
			this.monsterB4Count
		};
	}

	/// <summary>
	/// Sum of all eight counts, pending AddPiece increments excluded.
	/// </summary>
	public int GetTotalCount(){
		return this.monsterA1Count + this.monsterA2Count + this.monsterA3Count + this.monsterA4Count
			+ this.monsterB1Count + this.monsterB2Count + this.monsterB3Count + this.monsterB4Count;
	}

	/// <summary>
	/// Plays the twinkle on the kind's piece at once. It raises the count and redraws only 0.5 s
	/// later through waitAndDo, so GetCount returns the old value during that half second. A kind
	/// whose piece object is still null gets no effect but is still counted later. Any other type
	/// changes nothing.
	/// </summary>
	public void AddPiece(GridItemType type) {
		Transform originalParent = null;
		// One shared effect player is moved under each piece in turn, so two adds within 0.5 s
		// share it; each callback puts it back under the effect manager, its home.
		EffectPlayer effectPlayer = EffectManager.GetInstance ().GetEffectPlayer ();
		originalParent = EffectManager.GetInstance ().transform;
		switch (type) {
		case GridItemType.MonsterA1:
			if (monsterA1Monster != null) {
				monsterA1Monster.Plus ();
				// The player joins the piece's parent and copies its local position, so it lands
				// on the piece inside the same panel.
				effectPlayer.gameObject.transform.SetParent (monsterA1Monster.gameObject.transform.parent);
				effectPlayer.gameObject.transform.localPosition = monsterA1Monster.gameObject.transform.localPosition;
				effectPlayer.PlayTwinkle ();
			}
			// The lambda captures this call's effectPlayer and originalParent, so the count rises
			// even if another AddPiece starts meanwhile.
			StartCoroutine(waitAndDo (0.5f, () => {
				effectPlayer.gameObject.transform.SetParent (originalParent);
				this.monsterA1Count ++;
				this.Invalidate ();
			}));
			break;
		case GridItemType.MonsterA2:
			if (monsterA2Monster != null) {
				monsterA2Monster.Plus ();
				// Assigning parent keeps the world position, like SetParent with true; the next
				// line then overrides localPosition anyway.
				effectPlayer.gameObject.transform.parent = monsterA2Monster.gameObject.transform.parent;
				effectPlayer.gameObject.transform.localPosition = monsterA2Monster.gameObject.transform.localPosition;
				effectPlayer.PlayTwinkle ();
			}
			StartCoroutine (waitAndDo (0.5f, () => {
				effectPlayer.gameObject.transform.parent = originalParent;
				this.monsterA2Count++;
				this.Invalidate ();
			}));
			break;
		case GridItemType.MonsterA3:
			if (monsterA3Monster != null) {
				monsterA3Monster.Plus ();
				effectPlayer.gameObject.transform.parent = monsterA3Monster.gameObject.transform.parent;
				effectPlayer.gameObject.transform.localPosition = monsterA3Monster.gameObject.transform.localPosition;
				effectPlayer.PlayTwinkle ();
			}
			StartCoroutine (waitAndDo (0.5f, () => {
				effectPlayer.gameObject.transform.parent = originalParent;
				this.monsterA3Count ++;
				this.Invalidate ();
			}));
			break;
		case GridItemType.MonsterA4:
			if (monsterA4Monster != null) {
				monsterA4Monster.Plus ();
				effectPlayer.gameObject.transform.parent = monsterA4Monster.gameObject.transform.parent;
				effectPlayer.gameObject.transform.localPosition = monsterA4Monster.gameObject.transform.localPosition;
				effectPlayer.PlayTwinkle ();
			}
			StartCoroutine (waitAndDo (0.5f, () => {
				effectPlayer.gameObject.transform.parent = originalParent;
				this.monsterA4Count ++;
				this.Invalidate ();
			}));
			break;
		case GridItemType.MonsterB1:
			if (monsterB1Monster != null) {
				monsterB1Monster.Plus ();
				effectPlayer.gameObject.transform.parent = monsterB1Monster.gameObject.transform.parent;
				effectPlayer.gameObject.transform.localPosition = monsterB1Monster.gameObject.transform.localPosition;
				effectPlayer.PlayTwinkle ();
			}
			StartCoroutine (waitAndDo (0.5f, () => {
				effectPlayer.gameObject.transform.parent = originalParent;
				this.monsterB1Count ++;
				this.Invalidate ();
			}));
			break;
		case GridItemType.MonsterB2:
			if (monsterB2Monster != null) {
				monsterB2Monster.Plus ();
				effectPlayer.gameObject.transform.parent = monsterB2Monster.gameObject.transform.parent;
				effectPlayer.gameObject.transform.localPosition = monsterB2Monster.gameObject.transform.localPosition;
				effectPlayer.PlayTwinkle ();
			}
			StartCoroutine (waitAndDo (0.5f, () => {
				effectPlayer.gameObject.transform.parent = originalParent;
				this.monsterB2Count ++;
				this.Invalidate ();
			}));
			break;
		case GridItemType.MonsterB3:
			if (monsterB3Monster != null) {
				monsterB3Monster.Plus ();
				effectPlayer.gameObject.transform.parent = monsterB3Monster.gameObject.transform.parent;
				effectPlayer.gameObject.transform.localPosition = monsterB3Monster.gameObject.transform.localPosition;
				effectPlayer.PlayTwinkle ();
			}
			StartCoroutine (waitAndDo (0.5f, () => {
				effectPlayer.gameObject.transform.parent = originalParent;
				this.monsterB3Count ++;
				this.Invalidate ();
			}));
			break;
		case GridItemType.MonsterB4:
			if (monsterB4Monster != null) {
				monsterB4Monster.Plus ();
				effectPlayer.gameObject.transform.parent = monsterB4Monster.gameObject.transform.parent;
				effectPlayer.gameObject.transform.localPosition = monsterB4Monster.gameObject.transform.localPosition;
				effectPlayer.PlayTwinkle ();
			}
			StartCoroutine (waitAndDo (0.5f, () => {
				effectPlayer.gameObject.transform.parent = originalParent;
				this.monsterB4Count ++;
				this.Invalidate ();
			}));
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Lowers the count at once and redraws. PieceItem calls this from the callback it passes to
	/// CreateGridItemAt. Other types change nothing but still trigger a redraw.
	/// </summary>
	public void RemovePiece(GridItemType type){
		switch (type) {
		case GridItemType.MonsterA1:
			this.monsterA1Count--;
			break;
		case GridItemType.MonsterA2:
			this.monsterA2Count--;
			break;
		case GridItemType.MonsterA3:
			this.monsterA3Count--;
			break;
		case GridItemType.MonsterA4:
			this.monsterA4Count--;
			break;
		case GridItemType.MonsterB1:
			this.monsterB1Count--;
			break;
		case GridItemType.MonsterB2:
			this.monsterB2Count--;
			break;
		case GridItemType.MonsterB3:
			this.monsterB3Count--;
			break;
		case GridItemType.MonsterB4:
			this.monsterB4Count--;
			break;
		default:
			break;
		}
		this.Invalidate ();
	}

	/// <summary>
	/// WaitForSeconds counts scaled game time, so a time scale of 0 holds the action back.
	/// </summary>
	IEnumerator waitAndDo(float waitInSec, System.Action action){
		yield return new WaitForSeconds(waitInSec);
		action();
	}

	/// <summary>
	/// Shows only the kinds enablePieces marks true, with indexes 0 to 3 for A1 to A4 and 4 to 7
	/// for B1 to B4. It hides the rest with their labels and spaces the shown ones evenly across
	/// their half.
	/// </summary>
	private void UpdateLayout (bool[] enablePieces) {
		// Rejects any other length before any object is touched.
		if (enablePieces.Length != 8) {
			throw new System.Exception ("The length of enablePieces must be 8.");
		}
		// Cleared first so a repeated stage load does not keep entries from the last layout.
		enableMonsterAMonsters.Clear ();
		enableMonsterACountTexts.Clear ();
		enableMonsterBMonsters.Clear ();
		enableMonsterBCountTexts.Clear ();
		int countEnableMonsterA = 0;
		int countEnableMonsterB = 0;
		if (enablePieces [0]) {
			countEnableMonsterA++;
			enableMonsterAMonsters.Add (monsterA1Monster.gameObject);
			enableMonsterACountTexts.Add (monsterA1CountText.gameObject);
		}
		monsterA1Monster.gameObject.SetActive (enablePieces [0]);
		monsterA1CountText.gameObject.SetActive (enablePieces [0]);
		if (enablePieces [1]) {
			countEnableMonsterA++;
			enableMonsterAMonsters.Add (monsterA2Monster.gameObject);
			enableMonsterACountTexts.Add (monsterA2CountText.gameObject);
		}
		monsterA2Monster.gameObject.SetActive (enablePieces [1]);
		monsterA2CountText.gameObject.SetActive (enablePieces [1]);
		if (enablePieces [2]) {
			countEnableMonsterA++;
			enableMonsterAMonsters.Add (monsterA3Monster.gameObject);
			enableMonsterACountTexts.Add (monsterA3CountText.gameObject);
		}
		monsterA3Monster.gameObject.SetActive (enablePieces [2]);
		monsterA3CountText.gameObject.SetActive (enablePieces [2]);
		if (enablePieces [3]) {
			countEnableMonsterA++;
			enableMonsterAMonsters.Add (monsterA4Monster.gameObject);
			enableMonsterACountTexts.Add (monsterA4CountText.gameObject);
		}
		monsterA4Monster.gameObject.SetActive (enablePieces [3]);
		monsterA4CountText.gameObject.SetActive (enablePieces [3]);
		if (enablePieces [4]) {
			countEnableMonsterB++;
			enableMonsterBMonsters.Add (monsterB1Monster.gameObject);
			enableMonsterBCountTexts.Add (monsterB1CountText.gameObject);
		}
		monsterB1Monster.gameObject.SetActive (enablePieces [4]);
		monsterB1CountText.gameObject.SetActive (enablePieces [4]);
		if (enablePieces [5]) {
			countEnableMonsterB++;
			enableMonsterBMonsters.Add (monsterB2Monster.gameObject);
			enableMonsterBCountTexts.Add (monsterB2CountText.gameObject);
		}
		monsterB2Monster.gameObject.SetActive (enablePieces [5]);
		monsterB2CountText.gameObject.SetActive (enablePieces [5]);
		if (enablePieces [6]) {
			countEnableMonsterB++;
			enableMonsterBMonsters.Add (monsterB3Monster.gameObject);
			enableMonsterBCountTexts.Add (monsterB3CountText.gameObject);
		}
		monsterB3Monster.gameObject.SetActive (enablePieces [6]);
		monsterB3CountText.gameObject.SetActive (enablePieces [6]);
		if (enablePieces [7]) {
			countEnableMonsterB++;
			enableMonsterBMonsters.Add (monsterB4Monster.gameObject);
			enableMonsterBCountTexts.Add (monsterB4CountText.gameObject);
		}
		monsterB4Monster.gameObject.SetActive (enablePieces [7]);
		monsterB4CountText.gameObject.SetActive (enablePieces [7]);

		int halfWidth = REFERENCE_RESOLUTION_WIDTH / 2;
		// A group with no enabled piece lays out nothing. With three A pieces each slot is
		// 540 / 3 = 180 wide.
		int aDivisionWidth = halfWidth / Mathf.Max(1, enableMonsterAMonsters.Count);
		int bDivisionWidth = halfWidth / Mathf.Max(1, enableMonsterBMonsters.Count);
		for (int i = 0; i < enableMonsterAMonsters.Count; i++) {
			RectTransform monsterTransform = enableMonsterAMonsters [i].GetComponent<RectTransform>();
			RectTransform countTextTransform = enableMonsterACountTexts [i].GetComponent<RectTransform>();
			// Slot centers start from -540: with three A pieces, 180 * i + 90 - 540 gives x =
			// -450, -270 and -90. Labels sit 188 units below their pieces, at -943 against -755.
			monsterTransform.anchoredPosition = new Vector2(aDivisionWidth * i + aDivisionWidth / 2 - halfWidth, -755);
			countTextTransform.anchoredPosition = new Vector2(aDivisionWidth * i + aDivisionWidth / 2 - halfWidth, -943);
		}
		for (int i = 0; i < enableMonsterBMonsters.Count; i++) {
			RectTransform monsterTransform = enableMonsterBMonsters [i].GetComponent<RectTransform>();
			RectTransform countTextTransform = enableMonsterBCountTexts [i].GetComponent<RectTransform>();
			// B slots start at 0 without the offset: two B pieces get 270-wide slots centered at
			// 135 and 405.
			monsterTransform.anchoredPosition = new Vector2(bDivisionWidth * i + bDivisionWidth / 2, -755);
			countTextTransform.anchoredPosition = new Vector2(bDivisionWidth * i + bDivisionWidth / 2, -943);
		}

	}
}
