/*
 * Screen controller whose lifecycle overrides only forward to SSController; standalone runs call
 * OnSet with null data.
 */
using UnityEngine;
using UnityEngine.UI;

public class GridScreen : SSController
{
#region 초기화
    public override void Awake () 
    {
        base.Awake();
    }

    public override void Start () 
    {
        base.Start();
    }

    public override void OnStartWithoutSceneManager()
    {
        OnSet(null);
    }

	public override void OnSet(object data)
	{
		base.OnSet(data);
	}

	public override void OnShow()
	{
		base.OnShow ();
	}
#endregion
}
