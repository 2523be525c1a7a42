/*
 * Keeps the last seven integer types in a FIFO queue and tests whether the newest entries match a
 * registered pattern. Start sets the shared instance and the scratch array that GetRepeatCount
 * uses. InitSkill must run before AddType, AddTypeEx or either check, because it creates the queue
 * and the pattern list. AddType calls InvokeSkill for each match. AddTypeEx adds a 100 ms throttle
 * and only reports whether any match exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillManager : MonoBehaviour
{

    private static SkillManager _instance;

    public GameObject skillEffectFirePrefab;
    public GameObject skillEffectWaterPrefab;
    public GameObject skillEffectWoodPrefab;
    public GameObject skillEffectStonePrefab;
    public GameObject skillEffectMetalPrefab;
    public GameObject skillEffectBlackPrefab;
    public GameObject skillEffectWhitePrefab;

    private Queue _queue;
    private ArrayList _skills;
    private const int QUEUE_SIZE = 7;
    private const int MAGIC_TIME_NUMBER = 100;

    private int[] _tempArray;

    private DateTime _lastAddTime;
    /// <summary>
    /// A pattern of up to QUEUE_SIZE types, read newest-first: _skillTypes[0] must equal the newest
    /// queued value, _skillTypes[1] the one before it, and so on.
    /// </summary>
    private class Skill
    {
        private int _skillID;
        private int _typeCount;
        private int[] _skillTypes;
        private int[] _tempArray;

        /// <summary>
        /// count must not exceed QUEUE_SIZE or arr.Length, or the copy loop throws
        /// IndexOutOfRangeException.
        /// </summary>
        public Skill(int skillID, int count, params int[] arr)
        {
            _skillID = skillID;
            _typeCount = count;
            _skillTypes = new int[QUEUE_SIZE];
            _tempArray = new int[QUEUE_SIZE];
            for (int i = 0; i < count; i++)
            {
                _skillTypes[i] = arr[i];
            }
        }

        public bool IsFit(Queue queue)
        {
            if (queue.Count < _typeCount)
                return false;
            int indexSkill = 0;

            int indexArr = 0;
            // A Queue is enumerated from oldest to newest, so after this copy the newest value
            // sits at index Count − 1. The add methods dequeue before they enqueue, so the queue
            // never holds more than QUEUE_SIZE items and always fits the buffer.
            foreach (int type in queue)
            {
                _tempArray[indexArr++] = type;
            }

            indexArr = queue.Count - 1;

            for (; indexArr >= 0; indexArr--)
            {
                int v0 = _tempArray[indexArr];
                if (v0 != _skillTypes[indexSkill])
                    return false;
                indexSkill++;
                if (indexSkill == _typeCount)
                {
                    return true;
                }
            }
            return false;
        }

        public int GetSkillID() { return _skillID; }
    }
    public static SkillManager GetInstance()
    {
        return _instance;
    }

    void Start()
    {
        _instance = this;
        _tempArray = new int[QUEUE_SIZE];

    }
	
    void Update()
    {

    }

    public void InitSkill()
    {
        if (_queue != null)
            return;

        _queue = new Queue();
        _skills = new ArrayList();

        // Each built-in pattern is two equal values of one type from 1 to 7, so two identical
        // newest entries in that range match exactly one skill. Example: a queue of 4, 2, 2
        // (oldest first) matches skill 2.
        _skills.Add(new Skill(1, 2, 1, 1));
        _skills.Add(new Skill(2, 2, 2, 2)); 	
        _skills.Add(new Skill(3, 2, 3, 3));     
        _skills.Add(new Skill(4, 2, 4, 4));
        _skills.Add(new Skill(5, 2, 5, 5));
        _skills.Add(new Skill(6, 2, 6, 6));
        _skills.Add(new Skill(7, 2, 7, 7));
    }

    /// <summary>
    /// Add the type extend count.
    /// </summary>
    /// <param name="type">Type.</param>
    /// False: 显示菲佣时间间隔太短无效; True: 显示连技
    public bool AddTypeEx(int type)
    {
        DateTime now = DateTime.Now;
        // _lastAddTime starts at DateTime's minimum value, so the first call always passes. A call
        // less than 100 ms after the last accepted one returns false without queuing its type.
        if (now.Subtract(_lastAddTime).TotalMilliseconds < MAGIC_TIME_NUMBER)
        {
            return false;
        }
        _lastAddTime = now;
        if (_queue.Count >= QUEUE_SIZE)
        {
            _queue.Dequeue();
        }
        _queue.Enqueue(type);

        DisplayQueue();
        return CheckSkillsEx();
    }

    /// <summary>
    /// Add the type.
    /// </summary>
    /// <param name="type">玉的类型</param>
    public void AddType(int type)
    {
        if (_queue.Count >= QUEUE_SIZE)
        {
            _queue.Dequeue();
        }
        _queue.Enqueue(type);

        DisplayQueue();
        CheckSkills();
    }
    
    public void DisplayQueue()
    {

    }

    /// <summary>
    /// 判断最新插入的珠子, 是否与现在珠子队列里的珠子构成菲佣
    /// </summary>
    /// <returns>
    /// true: 表示菲佣有效
    /// false: 菲佣无效, 也就是不算連炸
    /// </returns>
    public bool CheckSkillsEx()
    {
        foreach (Skill skill in _skills)
        { 
            if (skill.IsFit(_queue))
            {
                return true;
            }
        }
        return false;
    }
    public void CheckSkills()
    {
        // Every matching skill fires, not only the first; with the current pairs, at most one can
        // match.
        foreach (Skill skill in _skills)
        {
            if (skill.IsFit(_queue))
            {
                InvokeSkill(skill.GetSkillID());
            }
        }
    }


    /// <summary>
    /// 计算新插入的珠子, 与我们原先的队列里面的珠子种类相同个数.
    /// </summary>
    /// 
    /// 比如原先队列里面有 1 1 0, 在本次插入珠子之前, 最后插入的珠子的个数是 2: 就是这里的两个 1
    /// <returns>The repeat count.</returns>
    public int GetRepeatCount()
    {
        // Starts at 1 and adds one for each earlier entry, going backwards, that equals the
        // newest. Example: a queue of 3, 3, 5, 5, 5 gives 3, and an empty queue returns 1.
        int count = 1;
        if (_queue.Count <= 0)
        {
            return count;
        }
        int index = 0;

        foreach (int type in _queue)
        {
            _tempArray[index++] = type;
        }

        int lastType = _tempArray[_queue.Count - 1];

        index = _queue.Count - 2;
        for (; index >= 0; index--)
        {
            if (_tempArray[index] != lastType)
            {
                break;
            }
            else
            {
                count++;
            }
     }
        return count;
    }

    /// <summary>
    /// 玩家达成菲佣条件, 展示技能效果.
    /// </summary>
	
    public void InvokeSkill(int skillID)
    {
    }
}
