/*
 * Runs a timed quest and reports its result. Update counts `time` down each frame and, once it
 * drops below zero, reports failure. Completed reports a result the caller chooses. Either path
 * sends the result to the QuestList given through SetParentQuestList, or to GTAQuestSystem if none
 * was set, and then destroys the quest object. Only a successful Completed call grants rewards and
 * shows the ending comic.
 */
using UnityEngine;

public class BaseQuest : MonoBehaviour {

    public enum QuestType
    {
        none,
        complex,
        custom,
        taxi,
        kill_man,
        buy_item,
        racing,
        save_from_fire,
        goto_eatery,
        goto_cinema,
        hold_position,
        find_item,
        stop_car,
        /// <summary>
        /// Украсть машину
        /// </summary>
        steal_car,
        /// <summary>
        /// Побег
        /// </summary>
        escape,
        /// <summary>
        /// Поджог
        /// </summary>
        burn,
        /// <summary>
        /// Дополнительное задание - доехать до точке
        /// </summary>
        goto_point,
        /// <summary>
        /// Доставка
        /// </summary>
        delivery,
    }

    public QuestType questType;

    public string name = "test";

    public string begin_text = "test";

    public string descr = "test";

    public string ending_text = "test";

    private QuestList _parentQuestList;

    public int enames;// Размер вознаграждения в energ
    public int gold;// Размер вознаграждения в gold
    public int xp; //Размер вознаграждения в xp

    /// <summary>
    /// Seconds left before the quest fails; Update lowers it by the frame time.
    /// </summary>
    public float time = 100;
	[SerializeField]
    private float _startDelayTime = 5; //задержка перед стартом квеста
    

	public float StartDelayTime{
		get{ return _startDelayTime; }
	}

    public Sprite icon;  //иконка квеста
    public Transform endingComix;

    /// <summary>
    /// Copy of the starting time. If `time` starts at zero or below, the countdown never runs and
    /// the quest cannot time out.
    /// </summary>
    private float startTime;
    // Use this for initialization
    void Start () {
        startTime = time;
    }
	
	// Update is called once per frame
	void Update () {
	    if (startTime > 0)
        {
            time -= Time.deltaTime;

            // For example, with time = 100 the quest fails about 100 seconds after Start.
            if (time < 0)
            {
                if (_parentQuestList != null)
                {
                    _parentQuestList.QuestCompleted(false);
                }
                else
                {
                    GTAQuestSystem.inst.QuestCompletedInter(false, true);
                }
                Destroy(gameObject);
               
                return;
            }
        }
    }

    

    public void SetParentQuestList(QuestList questList)
    {
        _parentQuestList = questList;
    }

    public void Completed(bool result)
    {
        if (_parentQuestList != null)
        {
            _parentQuestList.QuestCompleted(result);
        }
        else
        {
            GTAQuestSystem.inst.QuestCompletedInter(result, true);
        }
        // Unity destroys the object only at the end of the frame, so the reward code below still
        // runs.
        Destroy(gameObject);

        if (result)
        {
            AchievementsManager.AddGold(gold);//Добавляем бабло
            // Gold is added even when it is zero, but experience is added only when positive.
            if (xp > 0)
                AchievementsManager.AddXP(xp); //Добавляем опыт

            if (endingComix)
            {
                Transform t = Instantiate<Transform>(endingComix);
                t.SetParent(GameMenu.Instance.userPanel.transform);
                // The comic is reset to unit scale, and zero offsets put its edges on its anchors
                // inside the user panel.
                t.GetComponent<RectTransform>().localScale = Vector3.one;
                t.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                t.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            }
        }
    }

    void Work()
    {
        
        
    }
   
}
