/*
 * Runs the boss through its stage. Init reads its life, config and common skill interval from
 * DataCtrl and tweens it to showPos; StartBossing sets MyGame's status to BOSSING and arms two
 * skill timers, which Update fires while that status holds. Bullet triggers take the current fire
 * power off its life; at zero it drops all effects, clears the balls, tweens back to the position
 * recorded in Awake and turns off the canvas's progress mode. Ice, Mad and Double set timed flags
 * that Update clears when they run out, even outside BOSSING.
 */
using System.Globalization;
using UnityEngine;
using DG.Tweening;

// The boss on BossObject: comes into view for a boss stage, casts its skills, takes bullet hits,
// and carries the ice / mad / double effects of the bonus balls.
public class BossCtrl : MonoBehaviour
{
    // Where the boss stands during its stage; it waits at its starting position (out of view) otherwise.
    public Vector3 showPos = new Vector3(0, 3.5f, 0);
    public float moveTime = 1f;

    private Vector3 hidePos;
    private float life;
    private float totalLife;
    private BossConfig config;

    private float commSkillTime;
    private float nextCommSkill;
    private float nextSkill;

    private bool isShield;
    private float shieldEnd;
    private bool isIced;
    private float iceEnd;
    private bool isMad;
    private float madEnd;
    private bool isDouble;
    private float doubleEnd;

    void Awake()
    {
        hidePos = transform.position;
    }

    public void Init(int stage)
    {
        life = DataCtrl.Instance.GetBossLife(stage);
        totalLife = life;
        GameObject.Find("Canvas").GetComponent<UICtrl>().RefreshLife(life, totalLife);
        // Configs repeat by stage: with 3 configs, stage 4 uses index (4 - 1) % 3 = 0 again.
        config = DataCtrl.Instance.bossConfigs[(stage - 1) % DataCtrl.Instance.bossConfigs.Count];
        // Parsing with the invariant culture reads "1.5" as 1.5 whatever the device's locale.
        commSkillTime = float.Parse(DataCtrl.Instance.commonData.bossCommSkillTime, CultureInfo.InvariantCulture);
        transform.DOMove(showPos, moveTime);
    }

    public void StartBossing()
    {
        GameObject.Find("ScriptsMgr").GetComponent<MyGame>().setStatus(GameStatus.BOSSING);
        nextCommSkill = Time.time + commSkillTime;
        nextSkill = Time.time + config.cd;
    }

    void Update()
    {
        // The effect timers are checked before the status test, so effects expire even when no
        // boss stage is running.
        if (isShield && Time.time >= shieldEnd)
        {
            isShield = false;
            ParticlePool.Instance.ReleaseShield();
        }
        if (isIced && Time.time >= iceEnd)
        {
            isIced = false;
            EnemysPool.Instance.releaseIce();
            ParticlePool.Instance.ReleaseIce();
        }
        if (isMad && Time.time >= madEnd)
        {
            isMad = false;
            ParticlePool.Instance.ReleaseMad();
        }
        if (isDouble && Time.time >= doubleEnd)
        {
            isDouble = false;
            ParticlePool.Instance.ReleaseDouble();
        }

        if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() != GameStatus.BOSSING)
        {
            return;
        }
        if (isIced)
        {
            // The skill timers stand still while the boss is frozen.
            nextCommSkill += Time.deltaTime;
            // Adding each frame's deltaTime keeps the time left fixed: a skill 2 s away when the
            // freeze starts is still 2 s away when it ends.
            nextSkill += Time.deltaTime;
            return;
        }
        // Skill 0 is the common skill, cast every commSkillTime; the config's own skill fires
        // every config.cd, and both can fire in the same frame.
        if (Time.time >= nextCommSkill)
        {
            nextCommSkill = Time.time + commSkillTime;
            CastSkill(0);
        }
        if (Time.time >= nextSkill)
        {
            nextSkill = Time.time + config.cd;
            CastSkill(config.skillType);
        }
    }

    private void CastSkill(int skillId)
    {
        BossSkills skill = DataCtrl.Instance.bossSkills[skillId];
        // Type 0 spawns a ball at the boss through MyGame.createEnemy with this skill's id; type 1
        // raises the shield for skill.time; other types do nothing.
        if (skill.skillType == 0)
        {
            GameObject.Find("ScriptsMgr").GetComponent<MyGame>().createEnemy(skillId, transform.position);
        }
        else if (skill.skillType == 1)
        {
            isShield = true;
            shieldEnd = Time.time + skill.time;
            ParticlePool.Instance.Shield(transform.position);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Hits count only from bullets, while bossing, unshielded and still alive, so a second hit
        // after death cannot run the defeat steps again.
        if (other.gameObject.tag != "Bullet" || isShield || life <= 0
            || GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() != GameStatus.BOSSING)
        {
            return;
        }
        life -= DataCtrl.Instance.firePowers[DataCtrl.Instance.firePowerLv].power;
        // The clamp keeps the life bar from going negative: life 10 with power 4 goes 6, 2, then 0
        // rather than -2.
        if (life < 0)
        {
            life = 0;
        }
        GameObject.Find("Canvas").GetComponent<UICtrl>().RefreshLife(life, totalLife);
        if (life <= 0)
        {
            ReleaseAllSkills();
            EnemysPool.Instance.clear();
            transform.DOMove(hidePos, moveTime);
            GameObject.Find("Canvas").GetComponent<UICtrl>().ChangeProgressMode(false);
        }
    }

    public void Ice()
    {
        isIced = true;
        // bonusBalls indices 1, 2 and 3 hold the ice, mad and double durations.
        iceEnd = Time.time + DataCtrl.Instance.bonusBalls[1].time;
    }

    public void Mad()
    {
        isMad = true;
        madEnd = Time.time + DataCtrl.Instance.bonusBalls[2].time;
    }

    public void Double()
    {
        isDouble = true;
        doubleEnd = Time.time + DataCtrl.Instance.bonusBalls[3].time;
    }

    public bool IsMad()
    {
        return isMad;
    }

    public bool IsDouble()
    {
        return isDouble;
    }

    public void ReleaseAllSkills()
    {
        // EnemysPool's ice is released only when set, while all four particle releases always run.
        if (isIced)
        {
            EnemysPool.Instance.releaseIce();
        }
        isShield = false;
        isIced = false;
        isMad = false;
        isDouble = false;
        ParticlePool.Instance.ReleaseShield();
        ParticlePool.Instance.ReleaseIce();
        ParticlePool.Instance.ReleaseMad();
        ParticlePool.Instance.ReleaseDouble();
    }
}
