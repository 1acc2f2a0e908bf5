/*
 * Shakes the camera, the background or the front platform with DOTween from rest positions
 * recorded at Start, through a static instance set in Awake.
 */
using UnityEngine;
using DG.Tweening;

public class ShakeCtrl : MonoBehaviour
{

    private static ShakeCtrl shakeInstance;
    public static ShakeCtrl Instance
    {
        get
        {
            return shakeInstance;
        }
    }

    public Transform MainCamera;
    public Transform Bg;
    public Transform Platform;

    private Vector3 cameraPos;
    private Vector3 bgPos;
    private Vector3 frontPos;

    void Awake()
    {
        shakeInstance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Rest positions are recorded only once, so if one of these objects is moved later, the
        // next Shake returns it to its recorded position.
        cameraPos = MainCamera.position;
        bgPos = Bg.position;
        frontPos = Platform.position;
    }

    /// <summary>
    /// Snaps the target to its rest position before and after a 0.3 s shake, so overlapping shakes
    /// do not leave it offset; a type that matches none of the three does nothing.
    /// </summary>
    public void Shake(ShakeType shakeType, Vector3 shakeStrength, int vibrato = 10)
    {
        Transform tf = null;
        Vector3 pos = Vector3.zero;
        if (shakeType == ShakeType.MAINCAMERA)
        {
            pos = cameraPos;
            tf = MainCamera;
        }
        else if (shakeType == ShakeType.BG)
        {
            pos = bgPos;
            tf = Bg;
        }
        else if (shakeType == ShakeType.FRONTPLAT)
        {
            pos = frontPos;
            tf = Platform;
        }

        if (tf != null)
        {
            tf.position = pos;
            Tweener tweener = tf.DOShakePosition(0.3f, shakeStrength, vibrato, 90, false, true);
            tweener.onComplete = () =>
            {
                tf.position = pos;
            };
        }
    }

    public void clear()
    {
        // Clears every DOTween tween, not only shakes.
        DOTween.Clear(false);
    }

}
