/*
 * When the system language is Japanese, swaps the Image's sprite for a Japanese variant loaded
 * from Resources, and keeps the original sprite if no variant is found.
 */
using UnityEngine;
using UnityEngine.UI;

//直接Spriteを参照する画像を言語に合わせて差し替えるためのクラス

public class ImageLocalizer : MonoBehaviour
{
    [SerializeField]
    private string path;

     private Image img;
     private string originalSpriteName;

     void Awake()
     {
         img = gameObject.GetComponent<Image>();
         if (img && img.sprite)
         {
            originalSpriteName = img.sprite.name;
         }

         // Adds the trailing slash so the folder and sprite name join, so path ui and sprite title
         // give ui/title_JP; an empty path searches the Resources root.
         if(path.Length > 0 && !path.EndsWith("/"))
         {
            path = path + "/";
         }

         localize();
     }

	//現在の言語設定を参照してローカライズする
    private void localize(){

         //ターゲットにイメージが設定されていたら
         if(img && img.sprite){

				 //日本語の場合
				 if(GameConstants.SYSTEM_LANGUAGE == SystemLanguage.Japanese){
                     //作成するスプライト名を作成
                     string spriteName = path + originalSpriteName + "_JP";
                     //作成したスプライト名で画像データを取得する
                     Sprite sprite = Resources.Load(spriteName,typeof(Sprite)) as Sprite;

                     //何かしらのスプライトデータが読み込めたらそれを設定する
                     if(sprite){
                        img.sprite = sprite;
                     }
				 }
         }
     }
 }
