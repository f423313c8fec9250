/*
 * Switches the player's visual style. GameManager is told the new style, every child is
 * deactivated, and each child whose PlayerStyleType matches is activated again.
 * PlayerAnimatorController then refreshes its skeleton animation once the switch is done.
 */
using UnityEngine;

public class PlayerSwitchStyle : SingletonNotPersistent<PlayerSwitchStyle>
{
    public void ChangeStyle(MapStyle style)
    {
        SingletonNotPersistent<GameManager>.Instance.ChangeStyle(style);
        DisableAllChildrens();
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<PlayerStyleType>() != null &&
                transform.GetChild(i).GetComponent<PlayerStyleType>().CurrentMapStyle == style) transform.GetChild(i).gameObject.SetActive(true);
        }
        SingletonNotPersistent<PlayerAnimatorController>.Instance.SetCurrentSkeletonAnimation();
    }

    private void DisableAllChildrens()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }
}
