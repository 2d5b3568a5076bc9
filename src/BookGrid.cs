/*
 * One cell of the monster book grid. It shows a black empty slot, a born monster's sprite or a
 * shared egg sprite, depending on the save data assigned to it. Taps are forwarded through the
 * bookMonsterPressed delegate with the cell and its save data. Selected and Unselected recolor
 * only the background image.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookGrid : MonoBehaviour
{
    public const string EGG_SPRITE_NAME = "EggSmall";
    public delegate void BookMonsterPressed (BookGrid grid,BookMonsterSaveData saveData);
    public BookMonsterPressed bookMonsterPressed;
    /// <summary>
    /// Static, so every cell shares one egg sprite, loaded lazily by GetEggSprite.
    /// </summary>
    private static Sprite eggSprite;
    [SerializeField]
    private Image baseImage;
    [SerializeField]
    private Image monsterImage;
    [SerializeField]
    private Button button;

    private static readonly Color WHITE = Color.white;
    private static readonly Color BLACK = Color.black;
    /// <summary>
    /// RGB (251, 245, 94) divided by 255 into Unity's 0–1 color range.
    /// </summary>
    private static readonly Color YELLOW = new Color(251.0f / 255.0f, 245.0f / 255.0f, 94.0f / 255.0f, 1.0f);
    private static readonly Color PURPLE = new Color(145.0f / 255.0f, 6.0f / 255.0f, 130.0f / 255.0f, 1.0f);

    private BookMonsterSaveData bookMonsterSaveData;
    public BookMonsterSaveData GetBookMonsterSaveData () {
        return bookMonsterSaveData;
    }
    public void SetBookMonsterSaveData (BookMonsterSaveData saveData) {
        bookMonsterSaveData = saveData;
        Invalidate ();
    }

    public void Invalidate () {
        // Null save data means an empty slot. The monster and egg branches leave baseImage
        // untouched, so it keeps whatever color Selected or Unselected last set.
        if (bookMonsterSaveData == null) {
            baseImage.enabled = true;
            baseImage.color = BLACK;
            monsterImage.enabled = false;
        } else if (bookMonsterSaveData.IsBorn ()) {                
            // build image
            monsterImage.enabled = true;
            // The dictionary lookup throws KeyNotFoundException if the saved id is absent from the
            // master data.
            var bookMonster = BookMonsterManager.GetInstance ().GetBookMonster(bookMonsterSaveData.id);
            monsterImage.sprite = AssetBundleLoader.GetInstance ().LoadSprite (bookMonster.image); 
            monsterImage.color = WHITE;
        } else {
            monsterImage.enabled = true;
            monsterImage.sprite = GetEggSprite();
            monsterImage.color = WHITE;
        }
    }

    private Sprite GetEggSprite() {
        // Unity's null check is also true for a destroyed asset, so the sprite is reloaded in that
        // case.
        if (eggSprite == null) {
            eggSprite = AssetBundleLoader.GetInstance ().LoadSprite (EGG_SPRITE_NAME);
        }
        return eggSprite;
    }

    public void OnButtonPressed () {
        if (bookMonsterPressed != null) {
            // The save data passed along is null for an empty cell.
            bookMonsterPressed (this, bookMonsterSaveData);
        }
    }

    public void Selected() {
        baseImage.enabled = true;
        baseImage.color = YELLOW;
    }

    public void Unselected() {
        baseImage.enabled = true;
        baseImage.color = PURPLE;
    }

    void OnDestroy () {
        // Drops all subscribers when the cell is destroyed.
        bookMonsterPressed = null;
    }
}
