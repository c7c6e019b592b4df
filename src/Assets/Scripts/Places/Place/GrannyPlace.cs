/*
 * Plays an occasional granny voice sound while the level is prepared. Prepare starts a named
 * coroutine and Clean stops it by that same name.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Places.Place
{
    public class GrannyPlace : BasketballPlace
    {
        public override void Prepare ()
        {
            base.Prepare();
            StartCoroutine("AngryGrannySounds");
        }

        public override void Clean()
        {
            base.Clean();
            StopCoroutine("AngryGrannySounds");
        }

        internal IEnumerator AngryGrannySounds()
        {
            // The enabled check runs only between waits, so a sound can still play once after the
            // component is disabled mid-wait.
            while (enabled)
            {
                // The integer overload excludes the upper bound, so the wait is 10 to 19 seconds.
                int delay = Random.Range(10, 20);
                yield return new WaitForSeconds(delay);
                if (!AudioController.IsPlaying("V_STILL"))
                {
                    AudioController.Play("V_GRANNY");
                }
            }
        }
    }
}
