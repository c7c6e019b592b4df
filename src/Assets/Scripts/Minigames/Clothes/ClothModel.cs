/*
 * Watches one piece of interactive cloth. Once a second, it checks whether the cloth has pulled
 * away from its attachment, and if so raises ClothAwayFromAttachment once per enable. A trigger
 * hit loosens the cloth and destroys it after 3 s. HideCloth shrinks the parent cloth group to
 * zero, then deactivates it and restores its scale. OnEnable clears the torn and hidden flags, and
 * OnDisable stops the tween and the pending destroy.
 */
using System;
using System.Collections;
using Assets.Scripts.Global;
using UnityEngine;

namespace Assets.Scripts.Minigames.Clothes
{
    public class ClothModel : MonoBehaviour
    {
        public event Action ClothAwayFromAttachment;

        private bool _clothOut;
        private Transform _parentClothGroup;
        private InteractiveCloth _cloth;

        private bool _isAttachmentTorn;

        void Awake()
        {
            _parentClothGroup = transform.parent;
            _cloth = GetComponent<InteractiveCloth>();
        }

        void OnEnable()
        {
            _isAttachmentTorn = false;
            _clothOut = false;
        }

        void OnDisable()
        {
            iTween.Stop(_parentClothGroup.gameObject);
            // Stops by name, which works only because HideClothAfterHit is started with the string
            // overload.
            StopCoroutine("HideClothAfterHit");
        }

        IEnumerator Start()
        {
            while(enabled)
            {
                yield return new WaitForSeconds(1f);

                // Checks only while someone listens, the cloth isn't hidden, and no tear has been
                // reported, so the event fires at most once per enable.
                if (ClothAwayFromAttachment != null && !_clothOut && !_isAttachmentTorn)
                {
                    var clothVertexLocal = transform.InverseTransformPoint(_cloth.vertices[0]);
                    // Treats the cloth as torn when its first vertex lies more than 1 unit from
                    // the object's origin on any local axis; for example, local (0.2, -1.3, 0)
                    // counts as torn.
                    if (Mathf.Abs(clothVertexLocal.x) > 1f || Mathf.Abs(clothVertexLocal.y) > 1f || Mathf.Abs(clothVertexLocal.z) > 1f)
                    {
                        MyLogger.Info("Cloth is considered teared", gameObject);
                        _isAttachmentTorn = true;
                        ClothAwayFromAttachment();
                    }
                }
            }
        }
        
        void OnTriggerEnter(Collider other)
        {
            // Makes the cloth's attachments tear very easily after a hit, so it can fall before
            // the object is destroyed 3 s later.
            _cloth.attachmentTearFactor = .01f;
            StartCoroutine("HideClothAfterHit");
        }

        IEnumerator HideClothAfterHit()
        {
            yield return new WaitForSeconds(3f);
            Destroy(gameObject);
        }

        public void HideCloth()
        {
            _clothOut = true;

            if (_parentClothGroup.gameObject != null)
            {
                iTween.ScaleTo(_parentClothGroup.gameObject, iTween.Hash("scale", Vector3.zero, "time", 1f, "oncompletetarget", gameObject, "oncomplete", "ActionAfterClothIsHidden"));
            }
        }

        void ActionAfterClothIsHidden()
        {
            _parentClothGroup.gameObject.SetActive(false);
            // Restores full scale after the shrink tween, so the group appears at normal size when
            // it is activated again.
            _parentClothGroup.localScale = new Vector3(1, 1, 1);
        }
    }
}
