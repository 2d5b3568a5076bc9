/*
 * Turns a whole number into one UI object per decimal digit, using the prefab at the digit's
 * index, and parents them under a panel; clearDigits removes them again.
 */
using UnityEngine;

//数値の取り扱い
public class DigitsManager : MonoBehaviour {

	//数字用プレファブ配列
	[SerializeField]
	private GameObject[] digitPrefabs;

	//生成済み数値のクリア
	public void clearDigits(RectTransform panel){

		foreach(Transform child in panel){
			GameObject.Destroy(child.gameObject);
		}
	}

	//表示に使う値を渡して数値表示オブジェクトを生成、指定の親オブジェクトを親に設定する
	public void setDigits(RectTransform panel,int value){

		GameObject[] digitObjects = instantiateDigits(value);

		foreach(GameObject digitObject in digitObjects){
			digitObject.transform.SetParent(panel,false);
		}
	}

	//数値表示オブジェクトの生成
	private GameObject[] instantiateDigits(int value){

		//値の桁数を取得
		int digitNum = value.ToString().Length;

		//桁数分の配列を生成
		GameObject[] result = new GameObject[digitNum];

		//値から桁分を引いて、その桁の数値を取得し画像を取得、初期設定した後に結果用配列に格納する
		for(int i = 0 ; i < digitNum ; i++){

			int digit = value % 10;
			value /= 10;

			// Digits come out lowest first, so they fill the array from the end: 305 gives 5 at
			// index 2, 0 at index 1 and 3 at index 0.
			result[digitNum - i - 1] = Instantiate(digitPrefabs[digit]);
		}

		//生成した数値表示オブジェクト配列を返す
		return result;
	}
}
