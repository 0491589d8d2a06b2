/*
 * Shows a character being rescued. Unlock spawns a copy of the character under pointGen with a
 * dark additive shell over it, shakes it under an analog glitch, then reveals it with an effect, a
 * sound and the rescue text. Update spins the model each frame and, once islock is clear, a mouse
 * click starts HideFade, which glitches and fades the image and text out and then destroys this
 * object. Unlock must run before the first Update, since Update reads render.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Kino;

public class UnlockCharacterUI : MonoBehaviour
{

    public Transform pointGen;
    public GameObject text;

    private Text _textComponent;
    private Image _imageComponent;
    private GameObject _effectComponent;
    private GameObject render;
    /// <summary>
    /// True while clicks are ignored: during the shake and after the fade has started.
    /// </summary>
    private bool islock;

    void Awake()
    {
        _effectComponent = transform.Find("SunPulse").gameObject;
		_textComponent = text.GetComponent<Text>();
        _imageComponent = GetComponent<Image>();
        if (_textComponent == null || _imageComponent == null)
        {
            Debug.LogWarning("[UnlockCharacterUI] Null");
        }
    }

	void Start()
	{
		text.SetActive(false);
        _effectComponent.SetActive(false);
	}

	public void Unlock (string idCharacter)
	{
        GameObject character = CharacterShop.Instance.GetCharacterWithKey(idCharacter);
        _textComponent.text = _RescueText(idCharacter);
        render = Instantiate(character, Vector3.zero, character.transform.rotation);
        render.transform.SetParent(pointGen);
        render.transform.localPosition = Vector3.zero;
        render.transform.localEulerAngles = new Vector3(45, 45, 0);
        render.transform.localScale = new Vector3(10, 10, 10);

        // Copied from render before any shell exists, then parented to it so it follows the spin;
        // the 1.2 scale is relative to render's 10, so the shell slightly encloses the model.
        GameObject lockRender = Instantiate(render, Vector3.zero, render.transform.rotation);
        lockRender.transform.SetParent(render.transform);
        lockRender.transform.localPosition = Vector3.zero;
        lockRender.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        // Swaps in a dim, half-transparent additive material, so this copy reads as a shell over
        // the model until the reveal hides it.
        lockRender.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Particles/Additive"));
        lockRender.GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color32(25, 25, 25, 100));

	    AnalogGlitch.Instance.enabled = true;
	    AnalogGlitch.Instance.colorDrift = 1f;
        // The first callback sets islock so clicks are ignored; the second performs the reveal,
        // turns the glitch off and clears islock.
        StartCoroutine(AnimationScript.Shake(render.transform, 50, 2, () =>
        {
            islock = true;
        }, () =>
        {
            Instantiate(EffectManager.Instance.effectUnlock, render.transform.position, transform.rotation);
            SoundManager.instance.PlayUnlock();
            text.SetActive(true);
            lockRender.SetActive(false);
            islock = false;
            AnalogGlitch.Instance.colorDrift = 0f;
            AnalogGlitch.Instance.enabled = false;
            _effectComponent.SetActive(true);
        }));
    }

    private string _RescueText(string name)
    {
        return string.Format("You rescued :\n{0}", name);
    }

    void Update()
    {
        float moveValue = Time.deltaTime * 50;
        // X is forced to -45 every frame, overriding the 45 set in Unlock, while Y advances 50
        // degrees per second.
        render.transform.localEulerAngles = new Vector3(-45, render.transform.localEulerAngles.y + moveValue, 0);
        if (Input.GetMouseButtonDown(0) && !islock)
        {
            StartCoroutine(HideFade());
            // Set at once so later clicks cannot start a second fade.
            islock = true;
        }
    }

    IEnumerator HideFade()
    {
        AnalogGlitch.Instance.enabled = true;
        AnalogGlitch.Instance.scanLineJitter = 1;
		SoundManager.instance.PlayButtonClick();
        Color endColor = new Color32(255, 255, 255, 0);
        float elapsed = 0;
        yield return new WaitForSeconds(1f);
        // elapsed is used as the Lerp factor and is clamped at 1. The colour lands exactly on
        // endColor about one second after the initial wait, which ends the loop.
        while (_textComponent.color != endColor)
        {
            elapsed += Time.deltaTime;
            AnalogGlitch.Instance.scanLineJitter = UnityEngine.Random.Range(0.25f, 0.75f);
            _imageComponent.color = Color.Lerp(_imageComponent.color, new Color32(0, 0, 0, 0), elapsed);
            _textComponent.color = Color.Lerp(_textComponent.color, endColor, elapsed);
            yield return null;
        }
        render.SetActive(false);
        AnalogGlitch.Instance.scanLineJitter = 0;
        AnalogGlitch.Instance.enabled = false;
        // Removes the whole UI object, so each instance runs this screen once.
        Destroy(gameObject);
    }
}
