using UnityEngine;
using UnityEngine.UI;

public class SpyCar : MonoBehaviour
{
    public Transform car;

    Transform curJob;
    Rigidbody rbCar;

    float timer;              // таймер наружной слежки
    public float time;        // время за которое нужно проследить не находясь в опасной городской зоне
    float dangerTimer;        // если мы вышли на дистанцию опасной зоны, то таймер будет работать и работать в обратную сторону
    public float dangerTime;  // время, которое можно проелдить находясь в опасной городской зоне

    public float minDistance; // некоторые границы расстояний
    public float maxDistance; // которые буду обрабатываться во время задания

    public RectTransform ui; // ссылка на префаб   
    RectTransform _ui;       // ссылка на объект

    Image sliderImage;       // ссылка на слайдер
    public Color standartColor;
    public Color dangerColor;


    float distance;          // дистанция в текущий момент
    // Use this for initialization
    void Start()
    {
        // создание объекта инициализация переменных
        _ui = Instantiate(ui);
        // The prefab must keep the bar Image at the first child of its first child.
        sliderImage = _ui.GetChild(0).GetChild(0).GetComponent<Image>();

        // заполняем массив найдя все точки маршрута на карте
        
        CarWayPoint[] cw = FindObjectsOfType<CarWayPoint>();
        // находим случайный индекс элемента и создаем объект по координатам точки
        CarWayPoint wp = cw[Random.Range(0, cw.Length)];
        curJob = Instantiate(car, wp.transform.position, new Quaternion());
        // поворачиваем машину в сторону на первый вей поинт
        curJob.LookAt(wp.list_otm[0].transform.position);
        // добавляем на объект контроллер для автомобиля
        RCC_AICarController cc = curJob.gameObject.AddComponent<RCC_AICarController>();
        RCC_CarControllerV3 controller = curJob.gameObject.GetComponent<RCC_CarControllerV3>();
        controller.canControl = true;
        //устанавливаем параметры контроллеру
        cc.limitSpeed = true;
        cc.maximumSpeed = 100;
        cc.nextWaypointPassRadius = 3;
        cc.sideRayLength = 3;
        cc.tightRayLength = 5;
        cc.wideRayLength = 5;
        // устанавливаем ему цели
        cc.SetTarget(wp.transform);
        // запускаем двигатель
        if (!controller.engineRunning)
            StartCoroutine(controller.StartEngine());

        // LookAt runs first, so this initial push sends the car toward the first waypoint before
        // the AI takes over.
        curJob.GetComponent<Rigidbody>().velocity = curJob.forward * 10;

        // добаляем маркер на объект целей, чтобы было видно на консоли
        curJob.gameObject.AddComponent<IndicateObjOnMap>();
        rbCar = curJob.GetComponent<Rigidbody>();
    }

    void OnDestroy()
    {
        // The spawned car itself stays in the scene; only its marker and the bar are removed.
        if (curJob)
            Destroy(curJob.gameObject.GetComponent<IndicateObjOnMap>());   // при удалении объекта задания, нужно удалить и маркер, иначе он будет продолжать смотреть на пустую координату
        Destroy(_ui.gameObject);              // удаляем так же объект интерфейса
        
    }


    // Update is called once per frame
    void Update()
    {
        // Distance is measured to the main camera, not to a player object, so the tailing range
        // follows whatever the camera is attached to.
        distance = Vector3.Distance(curJob.position, Camera.main.transform.position);// рассчитываем дистанцию

        // Beyond maxDistance neither timer moves, so progress is held while the target is out of
        // range and the bar is hidden.
        if (distance < maxDistance)                                                                          // если машина в пределах бегимой дистанции
        {
            if (distance < minDistance)                                                                       // если машина, в пределах дистаниции опасной зоны
            {
                dangerTimer += Time.deltaTime;                                                                // считываем время игрока в опасной зоне
                // One bar shows both timers, and the colour tells them apart. For example,
                // dangerTimer 2 with dangerTime 4 fills it to 0.5.
                sliderImage.fillAmount = dangerTimer / dangerTime;                                            // и замечаем его на слайдере интерфейса
            }
            else                                                                                              // если игрок не в бегимой дистанции
            {
                // Tailing progress is never reset, so time spent too close only pauses it.
                timer += Time.deltaTime;                                                                      // считаем время следованя
                sliderImage.fillAmount = timer / time;                                                        // замечаем его на слайдере
                // The danger time must be unbroken: with dangerTime 5, spending 4 s too close and
                // then one frame at safe range starts it again from 0.
                dangerTimer = 0;                                                                              // обнуляем дангер таймер, восвращая его в начало

            }
        }



        if (timer > time)                                                                                     // если игрок проследил за объектом, в пределах бегимой зоны за нужное время
        {
            // This object must sit under a BaseQuest. Completed destroys that quest object, and
            // this child goes with it, which runs OnDestroy.
            GetComponentInParent<BaseQuest>().Completed(true);                                                // завершить задание и посчитать как выполненое
        }

        if (dangerTimer > dangerTime)                                                                         // если игрок слишком долго пробыл в опасной зоне
        {
            GetComponentInParent<BaseQuest>().Completed(false);                                               // завершить задание как невыполненое
        }

        // устанавливаем цвет слайдера, если машина в опасной зоне, то показывается другим цветом

        sliderImage.color = (distance < minDistance) ? dangerColor : standartColor;

        // высвечиваем полоску прогресса по заданию, если игрок на опасной дистанции или в пределах досягаемости

        _ui.gameObject.SetActive((distance < maxDistance));

    }

}
