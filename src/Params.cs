/*
 * Holds one lazily created, shared UIParams object through which screens pass an egg price,
 * position, growth state and close callback.
 */
using Kawaii;
using UnityEngine;

public class Params
{
    public static UIParams _uiParams;
    public static UIParams GetParamsInstance()
    {
        if (_uiParams == null)
        {
            _uiParams = new UIParams();
        }
        return _uiParams;
    }
}
public class UIParams
{
    public float eggPrice;//开奖的钱
    public int pos;
    public int growState;
    //关闭传递参数
    public System.Action<AppleCollectUICloseType, JSONObject> _closeHandler;
}
