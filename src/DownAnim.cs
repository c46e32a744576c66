/*
 * On start, slides the left icon, right icon and bar up into their placed positions together, each
 * starting at local Y -32.
 */
using UnityEngine;

/// <summary>
/// 图标下落动画
/// </summary>
public class DownAnim : MonoBehaviour
{
    //下落移动时时间
    public float time;
    //移动的位置
    public Transform movePosition;
    //左侧胜利点数图标
    public GameObject leftIcon;
    //右侧胜利点数图标
    public GameObject rightIcon;
    //中间的bar
    public GameObject bar;

    /// <summary>
    /// MoveFrom tweens from that local Y back to each object's current position over the shared
    /// time.
    /// </summary>
    void Start()
    {
        //Y轴下落动画
        iTween.MoveFrom(leftIcon, iTween.Hash(Tags.ITWEEN_Y, -32, Tags.ITWEEN_TIME, time, Tags.ITWEEN_ISLOCAL, true));
        iTween.MoveFrom(rightIcon, iTween.Hash(Tags.ITWEEN_Y, -32, Tags.ITWEEN_TIME, time, Tags.ITWEEN_ISLOCAL, true));
        iTween.MoveFrom(bar, iTween.Hash(Tags.ITWEEN_Y, -32, Tags.ITWEEN_TIME, time, Tags.ITWEEN_ISLOCAL, true));

    }
}
