/*
 * Adds a click handler to a UI object. On a click it can dispatch a "button" sound event and play
 * a quick shrink-and-restore tween before invoking onClick. Get reuses or attaches the component
 * and resets both flags on every call.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;


public class UITrigger : EventTrigger
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

    public bool needSound;
    public bool needScale;
	private bool isInAni = false;

	public static UITrigger Get(GameObject go, bool scale = true)
	{
		var ret = go.GetComponent<UITrigger>();
		if (ret == null)
		{
			ret = go.AddComponent<UITrigger>();
		}
        ret.needScale = scale;
        ret.needSound = true;
		return ret;
	}

    public override void OnPointerClick(PointerEventData eventData)
    {
		// While the tween runs, isInAni blocks further clicks, so rapid taps fire onClick once. A
		// click with no handler, or during the tween, only logs.
		if (onClick != null && !isInAni )
        {
            if (needSound)
            {
                EventManager.Instance.dispatchEvent(EventName.PlaySound, "button");
            }
            
            if (needScale)
            {
                isInAni = true;
                // The object scales to 0.8 over 0.05 s, then back to 1 over 0.05 s. onClick runs
                // only after both steps, about 0.1 s after the click.
                gameObject.transform.DOScale(0.8f, 0.05f).OnComplete(() =>
                {
                    gameObject.transform.DOScale(1, 0.05f).OnComplete(() =>
                    {
                        isInAni = false;
                        onClick(gameObject);
                    });
                });
            }
            else
            {
                onClick(gameObject);
            }
        }
        else
        {
            Debug.Log("onClick == null");
        }
    }
}
