/*
 * Keeps one QuestList per prefix in a static registry, so any code can fetch a list, or a random
 * quest from it, by prefix. Each list registers itself in Start and replaces any list registered
 * earlier under the same prefix.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestList : MonoBehaviour
{
    // Префиксы для типов квестов
    public const string PrefStringMain = "mainQuestes_";
    public const string PrefStringSub1 = "subQuestesGroup1_";

    [SerializeField]
    private BaseQuest[] _questes;
    [SerializeField]
    private string _prefix = PrefStringSub1;

    private static Dictionary<string, QuestList> _allQuestListes = new Dictionary<string, QuestList>();

    #region Properties
    public BaseQuest[] Questes
    {
        get { return _questes; }
    }
    #endregion
    
    private void Start()
    {
        _allQuestListes.Remove(_prefix);
        if (!_allQuestListes.ContainsKey(_prefix))
            _allQuestListes.Add(_prefix, this);
    }

    // Выдает рандомный квест из списка
    public static BaseQuest GetRandomQuest(string prefix = PrefStringSub1)
    {
        QuestList list = null;
        // Returns null when no list is registered for the prefix or the list is empty; the integer
        // Random.Range excludes its upper bound, so every index it returns is valid.
        if (_allQuestListes.TryGetValue(prefix, out list))
        {
            if (list.Questes.Length == 0)
                return null;

            return list.Questes[Random.Range(0, list.Questes.Length)];
        }
        return null;
    }

    public static QuestList GetQuestList(string prefix = PrefStringSub1)
    {
        QuestList list = null;
        if (_allQuestListes.TryGetValue(prefix, out list))
        {
            return list;
        }
        return null;
    }

    public void QuestCompleted(bool result)
    {
        GTAQuestSystem.inst.QuestCompletedInter(result, false);
    }
}
