/*
 * On the first trigger contact, swaps the parent renderer's main texture for a broken one, plays a
 * sound, switches PanelMove's state machine to a StrikedBallPanelState and shakes the main camera.
 * A coroutine restores the original texture two seconds later, and enabling the object also
 * restores it.
 */
using Assets.Scripts.Global;
using Assets.Scripts.NGUI;
using UnityEngine;
using UnitySharedLibrary.Global;
using System.Collections;

public class BreakableWindow : MonoBehaviour {
    public Texture textureBroken;
    private Texture originalTexture;
    /// <summary>
    /// Static, so once any window breaks, every BreakableWindow ignores contacts until one of them
    /// runs ResetMaterial.
    /// </summary>
    private static bool triggered = false;
    public string SoundBreak = "ID_41";

    void Awake()
    {
        originalTexture = transform.parent.renderer.material.GetTexture("_MainTex");
    }

    void OnEnable()
    {
        ResetMaterial();
    }

	void OnTriggerEnter (Collider other)
	{
        if (!triggered)
        {
            MyLogger.Info(string.Format("Break window trigger '{0}' - setting broken texture '{1}'", name, textureBroken.name));
            transform.parent.renderer.material.SetTexture("_MainTex", textureBroken);
            AudioController.Play(SoundBreak, transform);
            triggered = true;
            Singleton<PlaceSwitcher>.Instance.PanelMove.StateMachine.ChangeState(new Assets.Scripts.NGUI.NGUIPanelState.StrikedBallPanelState("badboy01.mp4"));
            Camera.main.GetComponent<MainCamera>().ShakeCamera();
            StartCoroutine(ResetMaterialCoroutine());
        }
    }

    IEnumerator ResetMaterialCoroutine() 
    {
        yield return new WaitForSeconds(2);
        ResetMaterial();
    }

    void ResetMaterial()
    {
        
        transform.parent.renderer.material.SetTexture("_MainTex", originalTexture);
        triggered = false;
    }
}
