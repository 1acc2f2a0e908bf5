/*
 * Shows the average frames per second on the Text of the same object, refreshed after each window
 * longer than fpsMeasuringDelta seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSCounter : MonoBehaviour {
     
     
    private float timePassed;
    private int m_FrameCount;
    private float m_FPS;
    public float fpsMeasuringDelta = 2.0f;
     
    // Use this for initialization
    void Start () {
     
        timePassed = 0.0f;
    }
     
    void Update()
    {
        m_FrameCount = m_FrameCount + 1;
        timePassed = timePassed + Time.deltaTime;

        if (timePassed > fpsMeasuringDelta)
        {
            // Average over the window: 126 frames in 2.01 s shows about 62.7.
            m_FPS = m_FrameCount / timePassed;

            timePassed = 0.0f;
            m_FrameCount = 0;
            RefreshFps();
        }
    }

    private void RefreshFps()
    {
        this.GetComponent<Text>().text = "FPS: " + m_FPS;
    }
}
