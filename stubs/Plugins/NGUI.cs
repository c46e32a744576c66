// Stand-in for the NGUI plug-in (not NGUI): the widgets and tweens the scripts touch, as plain
// behaviours that keep their values. NGUI buttons call a handler by name; the host does that with
// SendMessage, and sets UICamera's last touch and hit as NGUI would on a touch.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Vector2 lastTouchPosition;
	public static RaycastHit lastHit;
}

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public int depth;
}

public class UIFilledSprite : UISprite
{
	public float fillAmount = 1;
}

public class UIPanel : MonoBehaviour
{
	/// <summary>Centre x, centre y, width, height of the clip window.</summary>
	public Vector4 clipRange;
}

public class UIPopupList : MonoBehaviour
{
	[SerializeField] string mSelection = "";

	/// <summary>A change sends OnSelectionChange(value) to this object.</summary>
	public string selection
	{
		get => mSelection;
		set
		{
			if (mSelection == value) return;
			mSelection = value;
			gameObject.SendMessage("OnSelectionChange", value);
		}
	}
}

/// <summary>
/// Runs once over duration seconds of real time, as NGUI's tweens do by default, then sends
/// callWhenFinished to eventReceiver and switches itself off.
/// </summary>
public class UITweener : MonoBehaviour
{
	public float duration = 1;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float factor;

	/// <summary>Back to the start of the tween.</summary>
	public void Reset() => factor = 0;

	void Update()
	{
		factor += Time.unscaledDeltaTime / duration;
		if (factor < 1) return;
		factor = 1;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished);
	}
}

public class TweenColor : UITweener { }

public class TweenRotation : UITweener { }
