/*
 * Shows one randomly chosen line from the wisdom data's famous list when the scene starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Splash : MonoBehaviour
{
    public Text famous;
    void Start()
    {
        famous.text = DataCtrl.Instance.wisdomData.famous[Random.Range(0, DataCtrl.Instance.wisdomData.famous.Length)];
    }
    void Update()
    {

    }

}
