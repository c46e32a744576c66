using UnityEngine;

/// <summary>
/// Moves the ProgressThumb along its bar, from local x -270 to -25, over the stage's time.
/// </summary>
public class StageProgressBar : MonoBehaviour {
	public Transform thumb;
	
	public void StartProgress(float seconds){
		thumb.localPosition = new Vector3(-270, thumb.localPosition.y, thumb.localPosition.z);
		iTween.MoveTo(thumb.gameObject, iTween.Hash(Tags.ITWEEN_X, -25, Tags.ITWEEN_TIME, seconds,
		                                            Tags.ITWEEN_EASETYPE, iTween.EaseType.linear,
		                                            Tags.ITWEEN_ISLOCAL, true));
	}
}
