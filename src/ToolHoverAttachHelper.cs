/*
 * Snaps a dragged tool onto a target object with a DOTween animation. It then hands control back
 * to the tool and destroys itself once the tool's drager reports that its tween is over. Dragging
 * stays disabled from the start of the attach until OnToolTweenBack re-enables it. An optional
 * callback set through SetFinishCallBack runs just before the helper's GameObject is destroyed.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class ToolHoverAttachHelper : MonoBehaviour
{
    private System.Action callback;

    public void AttachGameObject(CollisionTriggerTool tool, GameObject target, bool removeCollider = true)
    {
        Transform colliderTF = target.transform;
        tool.drager.enabled = false;
        
        Sequence mySequence = DOTween.Sequence();
        mySequence.SetAutoKill(true);
        // The move and the rotation run together over 0.6 seconds: Join starts the rotation
        // alongside the move instead of after it.
        mySequence.Append( tool.drager.dragTarget.transform.DOMove(colliderTF.position , 0.6f).SetEase(Ease.OutBounce));
        mySequence.Join( tool.drager.dragTarget.transform.DORotate( colliderTF.rotation.eulerAngles,0.6f));
        // This runs after the 0.6-second tween. The target's sprite replaces the dragged image,
        // BackPosition is called, and OnToolTweenBack is subscribed to the drager only at this
        // point.
        mySequence.AppendCallback(delegate 
        {
            colliderTF.GetComponent<SpriteRenderer>().enabled = true;
            tool.drager.dragTarget.GetComponent<UnityEngine.UI.Image>().enabled = false;
            tool.BackPosition();
            tool.drager.OnTweenOverAction += OnToolTweenBack;
        });
        mySequence.Play();
            
        // This runs at once, not after the tween. The target's Collider2D is dropped from
        // tool.colliders by rebuilding the array, and the remaining colliders keep their order.
        if(removeCollider)
        {
        
            Collider2D theCollider = target.GetComponent<Collider2D>();
            var newColliders = new List<Collider2D>();
            for(int i = 0; i < tool.colliders.Length; i++)
            {
                if(theCollider != tool.colliders[i])
                {
                    newColliders.Add(tool.colliders[i]);
                }
            }
            tool.colliders = newColliders.ToArray();
        }
    }

    private void OnToolTweenBack(UGUIDrag drager)
    {
        // The handler unsubscribes first, so it runs once per attach.
        drager.OnTweenOverAction -= OnToolTweenBack;
        drager.dragTarget.GetComponent<UnityEngine.UI.Image>().enabled = true;
        drager.GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
        drager.enabled = true;
        if(callback != null)
        {
            callback();
        }
        // This destroys the GameObject holding the helper, so each helper serves one attach.
        // SetFinishCallBack must be called before this point for the callback to run.
        Destroy(gameObject);
    }

    public void SetFinishCallBack(System.Action aCallback)
    {
        callback = aCallback;
    }
}
