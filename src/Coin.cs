/*
 * Stores a coin value and launches the coin's rigidbody with the given linear and angular
 * velocity. Update turns the coin off once the configured stay time, parsed again every frame, has
 * passed since Init.
 */
using System.Globalization;
using UnityEngine;

public class Coin : MonoBehaviour
{

    private int coins;
    private float time;
    public void Init(CoinData coinData){
        time = Time.time;
        transform.position = coinData.initPos;
        coins = coinData.coin;
        GetComponent<Rigidbody>().velocity = coinData.hSpeed;
        GetComponent<Rigidbody>().angularVelocity = coinData.rSpeed;
    }

    public int GetCoins(){
        return coins;
    }
    
    // Update is called once per frame
    void Update()
    {
        if(Time.time - time > float.Parse(DataCtrl.Instance.commonData.coinsStayTime, CultureInfo.InvariantCulture))
        {
            gameObject.SetActive(false);
        }
    }
}
