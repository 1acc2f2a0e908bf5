using UnityEngine;

public enum GameStatus
{
	IDEL,
	READY,
	ANIMATION,
	GAMING,
	BOSSREADY,
	BOSSCOMMING,
	BOSSING,
	GAMEPAUSE,
	GAMEOVER
}

public enum TouchedType
{
	UI,
	PANEL,
	GAME
}

public enum BossModeStatue
{
	UNREADY,
	READY,
	BOSSGAMGING
}

public enum EnemyObjType
{
	NORMAL,
	BOSS
}

public enum ShakeType
{
	MAINCAMERA,
	BG,
	FRONTPLAT
}

public enum AudioType
{
	BGMNORMAL,//背景音乐
	BGMBOSS,//背景音乐
	WCMAN,//小姐姐  持续性
	WCBEGIN,//起飞声音  一次
	UISELECT,//ui select
	UICOUNTDOWN,//countDown
	UICOUNT,//countDown
	SHOOT,
	COINPICK,
	WARNING,//boss warning
	IMPACKSTONE,//石头碰撞
	IMPACKAIR,
	HITS,
	HITM,
	HITL,
	BOOMS,
	BOOMM,
	BOOML,
	BOOMXL
}

public struct ScreenEdge
{
	//屏幕边界
	public float leftBorder;
	public float rightBorder;
	public float topBorder;
	public float downBorder;

	//游戏逻辑的横纵大小
	public float width;
	public float height;

	public float gamePosZ;
}

public struct EnemyData
{
	//敌人的生命值（总数）
	public float num;
	//敌人的大小（excel配表，需要）
	public int size;
	//敌人是否要移动
	public float moveDis;
	//敌人的旋转速度
	public Vector3 rSpeed;
	//敌人本身移动速度
	public Vector3 hSpeed;
	//敌人的初始位置
	public Vector3 initPos;
	//是否Boss
	public bool isBossEnemy;

	public int enemyId;
}

public struct CoinData
{
	//金币数
	public int coin;
	//金币的旋转速度
	public Vector3 rSpeed;
	//金币本身移动速度
	public Vector3 hSpeed;
	//金币的初始位置
	public Vector3 initPos;
}

public struct FireSpeed
{
	//等级
	public int level;
	//子弹数量
	public int speed;
	//所需的金币数
	public int cost;
}

public struct FirePower
{
	//等级
	public int level;
	//子弹杀伤力
	public float power;
	//所需的金币数
	public int cost;
}

public struct CoinsUpgrade
{
	//等级
	public int level;
	//金币增长百分比
	public float bonus;
	//所需的金币数
	public int cost;
}

public struct BossSkills
{
	//技能Id
	public int skillId;
	//技能触发概率，最低边界值
	public float lowRate;
	//技能触发概率，最高边界值
	public float highRate;
	//技能持续时间
	public float time;
	//技能类型
	public int skillType;
	//技能基础效果值
	public float param1;
	//技能基础效果值
	public float param2;
}

public struct BonusBalls
{
	//技能Id
	public int ballId;
	//技能触发概率，最低边界值
	public float lowRate;
	//技能触发概率，最高边界值
	public float highRate;
	//技能持续时间
	public float time;
	//技能类型
	public int ballType;
	//技能基础效果值
	public float param1;
	//技能基础效果值
	public float param2;
}

public struct BossConfig
{
	//Boss Id
	public int bossId;
	//技能类型
	public int skillType;
	//技能cd
	public float cd;
	//技能基础效果值
	public float param1;
	//技能基础效果值
	public float param2;
}
