/*
 * Holds one hero's settings as plain data and turns them into level-scaled stats. Most stats share
 * one pattern: a base value, a per-level increment (the Factor field) and a threshold level (the
 * FactorLevel field). At or below the threshold the base is returned; above it, the base grows by
 * increment × (level − threshold). The crit and dodge getters add a roll through
 * UnityEngine.Random, so the same level can give different results. The fields are private and are
 * assigned only through the property setters.
 */
using System;
using UnityEngine;

public class HeroVO
{

    private int heroID;

    private int heroType;

    private String name;

    private String image;

    private String detail;

    private int lifeBase;

    private int lifeFactor;

    private int lifeFactorLevel;

    private int attackRangeMin;

    private int attackRangeMax;

    private int attackFactor;

    private int attackFactorLevel;

    private float critRate;

    private float critAmt;

    private float critFactor;

    private int critFactorLevel;

    private bool critAll;

    private float vampireAmt;

    private float vampireFactor;

    private int vampireFactorLevel;

    private bool vampireAll;

    private float sputteringAmt;

    private float sputteringFactor;

    private int sputteringFactorLevel;

    private bool sputteringAll;

    private float dodgeRate;

    private float dodgeAmt;

    private float dodgeFactor;

    private int dodgeFactorLevel;

    private bool dodgeAll;

    private int attackSuperimposedAmt;

    private int attackSuperimposedFactor;

    private int attackSuperimposedFactorLevel;

    private float healAmt;

    private float healFactor;

    private int healFactorLevel;

    private bool healAll;

    private int attackPlusAmt;

    private int attackPlusFactor;

    private int attackPlusFactorLevel;

    private float protectionPercent;

	  private float protectionFactor;
			
	  private int protectionFactorLevel;
			
    private bool protectionAll;

    public int HeroID
    {
        get { return heroID; }
        set { this.heroID = value; }
    }

    public int HeroType
    {
        get { return heroType; }
        set { this.heroType = value; }
    }

    public String Name
    {
        get { return name; }
        set { this.name = value; }
    }

    public String Image
    {
        get { return image; }
        set { this.image = value; }
    }

    public String Detail
    {
        get { return detail; }
        set { this.detail = value; }
    }

    public int LifeBase
    {
        get { return lifeBase; }
        set { this.lifeBase = value; }
    }

    /// <summary>
    /// Returns hit points for a level: the base plus growth past the threshold, then multiplied by
    /// 1.5 and truncated to int. Example: lifeBase 100, lifeFactor 10, lifeFactorLevel 3 and level
    /// 5 give 100 + 2 × 10 = 120, then 180.
    /// </summary>
    public int GetLifeCount(int level)
    {
        int count;
        if (level >= lifeFactorLevel)
        {
            count = lifeBase + ((level - lifeFactorLevel) * lifeFactor);
        }
        else
        {
            count = lifeBase;
        }
        // The 1.5 multiplier also applies in the below-threshold branch, so lifeBase 100 at level
        // 1 still yields 150.
        count = (int)(count * 1.5f);
        return count;
    }

    /// <summary>
    /// Both text getters ignore the level and return the fixed string "No".
    /// </summary>
    public String GetSpecialSkillDesc(int level) { return "No"; }

    public String GetHeroTip(int level) { return "No"; }

    public int LifeFactor
    {
        get { return lifeFactor; }
        set { this.lifeFactor = value; }
    }

    public int LifeFactorLevel
    {
        get { return lifeFactorLevel; }
        set { this.lifeFactorLevel = value; }
    }

    public int AttackRangeMin
    {
        get { return attackRangeMin; }
        set { this.attackRangeMin = value; }
    }

    /// <summary>
    /// GetAttackMin and GetAttackMax shift both ends of the base range by the same growth, so the
    /// spread between them is the same at every level. They give the bounds that GetAttackDamage
    /// rolls within.
    /// </summary>
    public int GetAttackMin(int level)
    {
        if (level >= attackFactorLevel)
        {
            return attackRangeMin + ((level - attackFactorLevel) * attackFactor);
        }
        else
        {
            return attackRangeMin;
        }
    }

    public int GetAttackMax(int level)
    {
        if (level >= attackFactorLevel)
        {
            return attackRangeMax + ((level - attackFactorLevel) * attackFactor);
        }
        else
        {
            return attackRangeMax;
        }
    }

    public int GetAttackDamage(int level)
    {
        // Unity's integer Random.Range leaves out its upper bound, so the + 1 lets attackRangeMax
        // itself be rolled. Example: range 10–20, attackFactor 3, attackFactorLevel 1 and level 4
        // roll 10..20 and add 9, giving 19..29.
        int range = UnityEngine.Random.Range(attackRangeMin, attackRangeMax + 1);
        int count;
        if (level >= attackFactorLevel)
        {
            count = range + ((level - attackFactorLevel) * attackFactor);
        }
        else
        {
            count = range;
        }

        return count;
    }

    public int AttackRangeMax
    {
        get { return attackRangeMax; }
        set { this.attackRangeMax = value; }
    }

    public int AttackFactor
    {
        get { return attackFactor; }
        set { this.attackFactor = value; }
    }

    public int AttackFactorLevel
    {
        get { return attackFactorLevel; }
        set { this.attackFactorLevel = value; }
    }

    public float CritRate
    {
        get { return critRate; }
        set { this.critRate = value; }
    }

    /// <summary>
    /// Returns the damage multiplier for one hit: critAmt when the roll succeeds, otherwise 1. The
    /// early checks read the base critRate, not the level-scaled rate, so critRate 0 never crits
    /// even if critFactor would raise it at higher levels. A critAmt below 1 also returns 1.
    /// </summary>
    public float GetCriticalAmt(int level)
    {
        if (critRate <= 0)
        {
            return 1;
        }
        if (critAmt < 1)
        {
            return 1;
        }
        // The roll is an integer in 0..999, compared with the level rate scaled to thousandths; a
        // rate of 1 or more always passes.
        if (UnityEngine.Random.Range(0, 1000) <= (GetCriticalRate(level) * 1000))
        {
            return critAmt;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Gives the level-scaled crit chance with no clamp. At level == critFactorLevel the growth
    /// term is zero, so this &lt;= form agrees with the &gt;= form the attack getters use. Example:
    /// critRate 0.1, critFactor 0.02, critFactorLevel 5 and level 10 give 0.1 + 5 × 0.02 = 0.2.
    /// </summary>
    public float GetCriticalRate(int level)
    {
        float rate;
        if (level <= critFactorLevel)
        {
            rate = critRate;
        }
        else
        {
            rate = critRate + ((level - critFactorLevel) * critFactor);
        }
        return rate;
    }

    public float CritAmt
    {
        get { return critAmt; }
        set { this.critAmt = value; }
    }

    public float CritFactor
    {
        get { return critFactor; }
        set { this.critFactor = value; }
    }

    public int CritFactorLevel
    {
        get { return critFactorLevel; }
        set { this.critFactorLevel = value; }
    }

    public bool CritAll
    {
        get { return critAll; }
        set { this.critAll = value; }
    }

    public float VampireAmt
    {
        get { return vampireAmt; }
        set { this.vampireAmt = value; }
    }

    public float GetVampireAmt(int level)
    {

        float amt;
        if (level <= vampireFactorLevel)
        {
            amt = vampireAmt;
        }
        else
        {
            amt = vampireAmt + ((level - vampireFactorLevel) * vampireFactor);
        }

        return amt;
    }

    public float VampireFactor
    {
        get { return vampireFactor; }
        set { this.vampireFactor = value; }
    }

    public int VampireFactorLevel
    {
        get { return vampireFactorLevel; }
        set { this.vampireFactorLevel = value; }
    }

    public bool VampireAll
    {
        get { return vampireAll; }
        set { this.vampireAll = value; }
    }

    public float SputteringAmt
    {
        get { return sputteringAmt; }
        set { this.sputteringAmt = value; }
    }

    /// <summary>
    /// Returns a value clamped to 0..1. The first two checks read only the base: a base of 0 or
    /// less returns 0 at every level, and a base of 1 or more returns 1. Only a base strictly
    /// between the two is scaled. Example: base 0.3, factor 0.1, factorLevel 2 and level 12 give
    /// 1.3, which is clamped to 1.
    /// </summary>
    public float GetSputteringAmt(int level)
    {
        if (SputteringAmt <= 0) return 0;
        if (SputteringAmt >= 1) return 1;
        if (level >= sputteringFactorLevel)
        {
            return Math.Min(1f, sputteringAmt + ((level - sputteringFactorLevel) * sputteringFactor));
        }
        else
        {
            return sputteringAmt;
        }
    }

    public float SputteringFactor
    {
        get { return sputteringFactor; }
        set { this.sputteringFactor = value; }
    }

    public int SputteringFactorLevel
    {
        get { return sputteringFactorLevel; }
        set { this.sputteringFactorLevel = value; }
    }

    public bool SputteringAll
    {
        get { return sputteringAll; }
        set { this.sputteringAll = value; }
    }


    public float DodgeRate
    {
        get { return dodgeRate; }
        set { this.dodgeRate = value; }
    }

    public float DodgeAmt
    {
        get { return dodgeAmt; }
        set { this.dodgeAmt = value; }
    }

    /// <summary>
    /// Rolls one dodge attempt: an integer in 0..999 must be strictly below the chance × 1000. So
    /// 0.25 succeeds on 250 of the 1000 values, a chance of 0 or less never succeeds, and 1 or more
    /// always does.
    /// </summary>
    public bool Dodge(int level)
    {
        float amt = GetDodgeAmt(level);
        if (UnityEngine.Random.Range(0, 1000) < (amt * 1000))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// dodgeAmt takes no part here; the chance comes from dodgeRate, dodgeFactor and
    /// dodgeFactorLevel.
    /// </summary>
    public float GetDodgeAmt(int level)
    {
        float amt;
        if (level <= dodgeFactorLevel)
        {
            amt = dodgeRate;
        }
        else
        {
            amt = dodgeRate + ((level - dodgeFactorLevel) * dodgeFactor);
        }
        return amt;
    }

    public float DodgeFactor
    {
        get { return dodgeFactor; }
        set { this.dodgeFactor = value; }
    }

    public int DodgeFactorLevel
    {
        get { return dodgeFactorLevel; }
        set { this.dodgeFactorLevel = value; }
    }

    public bool DodgeAll
    {
        get { return dodgeAll; }
        set { this.dodgeAll = value; }
    }

    public int AttackSuperimposedAmt
    {
        get { return attackSuperimposedAmt; }
        set { this.attackSuperimposedAmt = value; }
    }

    public int GetAttackSuperimposedAmt(int level)
    {
        if (level >= attackSuperimposedFactorLevel)
        {
            return attackSuperimposedAmt + ((level - attackSuperimposedFactorLevel) * attackSuperimposedFactor);
        }
        else
        {
            return attackSuperimposedAmt;
        }
    }

    public int AttackSuperimposedFactor
    {
        get { return attackSuperimposedFactor; }
        set { this.attackSuperimposedFactor = value; }
    }

    public int AttackSuperimposedFactorLevel
    {
        get { return attackSuperimposedFactorLevel; }
        set { this.attackSuperimposedFactorLevel = value; }
    }

    public float HealAmt
    {
        get { return healAmt; }
        set { this.healAmt = value; }
    }

    /// <summary>
    /// Computes in float, then casts to int, which truncates toward zero. Example: healAmt 5.5,
    /// healFactor 0.5, healFactorLevel 2 and level 5 give 5.5 + 1.5 = 7.0, returned as 7. At level
    /// 1 the base alone truncates to 5.
    /// </summary>
    public int GetHealAmt(int level)
    {
        if (level >= healFactorLevel)
        {
            return (int)(HealAmt + ((level - healFactorLevel) * healFactor));
        }
        else
        {
            return (int)HealAmt;
        }
    }

    public float HealFactor
    {
        get { return healFactor; }
        set { this.healFactor = value; }
    }

    public int HealFactorLevel
    {
        get { return healFactorLevel; }
        set { this.healFactorLevel = value; }
    }

    public bool HealAll
    {
        get { return healAll; }
        set { this.healAll = value; }
    }

    public int AttackPlusAmt
    {
        get { return attackPlusAmt; }
        set { this.attackPlusAmt = value; }
    }

    public int GetAttackPlusAmt(int level)
    {
        if (level >= attackPlusFactorLevel)
        {
            return attackPlusAmt + ((level - attackPlusFactorLevel) * attackPlusFactor);
        }
        else
        {
            return attackPlusAmt;
        }
    }

    public int AttackPlusFactor
    {
        get { return attackPlusFactor; }
        set { this.attackPlusFactor = value; }
    }

    public int AttackPlusFactorLevel
    {
        get { return attackPlusFactorLevel; }
        set { this.attackPlusFactorLevel = value; }
    }

    public float ProtectionPercent
    {
        get { return protectionPercent; }
        set { this.protectionPercent = value; }
    }

    public float ProtectionFactor
    {
        get { return protectionFactor; }
        set { this.protectionFactor = value; }
    }

    public int ProtectionFactorLevel
    {
        get { return protectionFactorLevel; }
        set { this.protectionFactorLevel = value; }
    }

    /// <summary>
    /// Unlike GetSputteringAmt, the result has no clamp, so a large factor or level can push it
    /// past 1.
    /// </summary>
    public float GetProtectionAmt(int level)
    {
        if (level >= protectionFactorLevel)
        {
            return protectionPercent + ((level - protectionFactorLevel) * ProtectionFactor);
        }
        else
        {
            return protectionPercent;
        }
    }

    public bool ProtectionAll
    {
        get { return protectionAll; }
        set { this.protectionAll = value; }
    }

}
