/*
 * Moves a projectile straight up by a fixed step each frame, with the step read from shared
 * config. At the same time it slides the projectile sideways toward a target x at a rate that gets
 * it there in moveXtime frames. It turns itself off once it passes an upper screen bound or
 * touches an enemy.
 */
using System.Globalization;
using UnityEngine;

public class Bullet : MonoBehaviour
{

    private float speed;
    private float speedX;
    private float targetPosX;
    private float moveXtime =3;
    // Start is called before the first frame update
    void Start()
    {
        speed = float.Parse(DataCtrl.Instance.commonData.bulletSpeed, CultureInfo.InvariantCulture);
    }

    public void Init(float tPosX,Vector3 initPos){
        transform.position = initPos;
        targetPosX = tPosX;
        // Example: starting at x=0 with tPosX=1.5 gives speedX=0.5, so the bullet lines up after
        // three Update calls.
        speedX = Mathf.Abs((tPosX-initPos.x)/moveXtime);
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = transform.position;
        pos.y +=speed;
        transform.position = pos;
        if(transform.position.x < targetPosX){
            pos.x +=speedX;
            // This clamp stops the bullet overshooting and then jittering back and forth around
            // the target.
            if(pos.x > targetPosX){
                pos.x = targetPosX;
            }
            transform.position = pos;
        }else if(transform.position.x > targetPosX){
            pos.x -=speedX;
            if(pos.x < targetPosX){
                pos.x = targetPosX;
            }
            transform.position = pos;
        }
        if(pos.y >= UtilsCtrl.Instance.screenEdge.height/1.8f){
           gameObject.SetActive(false); 
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Enemy"){
            gameObject.SetActive(false);
        }
    }
}
