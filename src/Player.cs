/*
 * Controls the paddle. It moves along x from a slider value, where 0 maps to the left limit and
 * 100 to the right, inside camera-derived limits. Its layout bounds grow and shrink by one unit
 * within minSizeBoard and maxSizeBoard. It carries timed magnet and laser power-ups, and while
 * hasLaser is set Update fires pooled projectiles from both guns at the field's FireRate.
 * InitPlayer must run first, since it records the bounds that Reset restores.
 */
using System.Collections;
using com.ootii.Helpers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Profiling;

// Пользователь управляющий данной платформой

public class Player : MonoBehaviour
{
    // Увеличить максимальный размер месторасположения платформ
    public float maxSizeBoard = 13f;

    // Минимальные размеры платформы
    public float minSizeBoard = 2f;

    // Минимальная граница движения платформы
    public Vector2 limitX;

    //  Отступ от нижней панели если нет ракетки до платформы
    [HideInInspector]
    public float offsetFromBottomPanel = 1f;

    public BoxCollider playerCollider;
    public tk2dSprite gun1;
    public tk2dSprite gun2;
    public GameObject magnitObject;
    public bool haveMagnit = false;
    public bool hasLaser = false;

    // Высота месторасположения платформы
    private float startY;

    private Camera camera;
    private Gamefield gamefieldLink;

    // Останавливка огня
    private float lastfired;

    // Компонент отвечаящий за переопределения размеров колайдера
    private tk2dUILayout tk2dUILayout;

    // Размеры платформы по умолчанию
    private Vector3 defaultMaxBounds;
    private Vector3 defaultMinBounds;

    private void Awake()
    {
        camera = Camera.main;
        gamefieldLink =Singleton<GameplayManager>.Instance.gameField;
        playerCollider = GetComponent<BoxCollider>();
        tk2dUILayout = GetComponent<tk2dUILayout>();
    }

    private void Update()
    {
        // Fires when more than 1 / FireRate seconds have passed since the last volley: with
        // FireRate 2, a volley every 0.5 seconds.
        if (HasLaser() && Time.time - lastfired > 1 / gamefieldLink.FireRate)
        {
            lastfired = Time.time;
            Fire();
        }
    }

    // Первоначальный просчет входных параметров для платформы
    public void InitPlayer()
    {
        startY = transform.position.y;
        // Stored so SetDefaultBounds can undo width changes; calling Reset before InitPlayer would
        // apply default Vector3 values instead.
        defaultMaxBounds = tk2dUILayout.GetMaxBounds();
        defaultMinBounds = tk2dUILayout.GetMinBounds();

        UpdateLimits();

        haveMagnit = false;
        hasLaser = false;
        gun1.gameObject.SetActive(false);
        gun2.gameObject.SetActive(false);
        magnitObject.SetActive(false);
    }

    // Просчет лимитов по гранциам камеры
    public void UpdateLimits()
    {
        // The left limit is the left view edge itself, while the right limit is the right view
        // edge minus the collider's full width.
        limitX = new Vector2(
            camera.ViewportToWorldPoint(new Vector3(0, 1)).x,
            camera.ViewportToWorldPoint(new Vector3(1, 1)).x - playerCollider.size.x);

        // offsetFromBottomPanel lifts the paddle one unit above the bottom panel by default, and z
        // is forced to 0.
        startY = gamefieldLink.GetWorldPosBottomPanel().y + offsetFromBottomPanel;

        transform.position = new Vector3(
            Mathf.Clamp(transform.position.x, limitX.x, limitX.y),
            startY, 0);
    }

    // Движение платформы по оси х
    public void MovingBySlider(float value)
    {
        // While the field is drawing a line, the slider steers the line's point 10 units above the
        // paddle across the full view width instead of moving the paddle.
        if (gamefieldLink.IsLineDraw())
        {
            limitX = new Vector2(camera.ViewportToWorldPoint(new Vector3(0, 1)).x,
                camera.ViewportToWorldPoint(new Vector3(1, 1)).x);

            float xPos = limitX.x + ((limitX.y - limitX.x) / 100) * value;
            gamefieldLink.DrawLine(new Vector3(xPos,transform.position.y + 10,0));
        }
        else
        {
            UpdateLimits();
            // Linear mapping: with limits -5 and 5 and value 50, xPos is -5 + (10 / 100) * 50 = 0;
            // the clamp keeps values outside 0 to 100 inside the limits.
            float xPos = limitX.x + ((limitX.y - limitX.x) / 100) * value;
            
            transform.position = new Vector3(
                Mathf.Clamp(xPos, limitX.x, limitX.y),
                startY,
                0
            );
        }
    }

    // Увеличть размер платформы на 1 ед
    public void IncreaseWidth()
    {
        var cur = playerCollider.size.x;

        // Если не превышен лимит в 13 юнитов платформы то разрешить уместить платфорую на 1 юнит
        if ((cur + 1) <= maxSizeBoard)
        {
            // Each side moves out by 0.5, so the width grows by 1: at size 12 the paddle grows to
            // 13, and at size 13 nothing changes when maxSizeBoard is 13.
            var minBounds = tk2dUILayout.GetMinBounds();
            var maxBounds = tk2dUILayout.GetMaxBounds();
            tk2dUILayout.SetBounds(
                new Vector3(minBounds.x - 0.5f, minBounds.y, minBounds.z),
                new Vector3(maxBounds.x + 0.5f, maxBounds.y, maxBounds.z));

            // These limits keep half the collider width inside each view edge, and they are
            // replaced the next time UpdateLimits runs, such as on every slider move outside line
            // drawing.
            limitX = new Vector2(
                camera.ViewportToWorldPoint(new Vector3(0f, 1f)).x + playerCollider.bounds.extents.x,
                camera.ViewportToWorldPoint(new Vector3(1f, 1f)).x - playerCollider.bounds.extents.x
            );
        }
    }

    // Уменьшить размер платфомры на 1 юнит
    public void DecreaseWidth()
    {
        var cur = playerCollider.size.x;

        // Если не превышен лимит в 2 юнита платформы то разрешить уместить платфорую на 1 юнит
        if ((cur - 1) >= minSizeBoard)
        {
            // Each side moves in by 0.5: at size 3 the paddle shrinks to 2, and at size 2 nothing
            // changes when minSizeBoard is 2.
            var curTk2dUILayout = gameObject.GetComponent<tk2dUILayout>();
            var minBounds = curTk2dUILayout.GetMinBounds();
            var maxBounds = curTk2dUILayout.GetMaxBounds();
            curTk2dUILayout.SetBounds(new Vector3(minBounds.x + 0.5f, minBounds.y, minBounds.z), new Vector3(maxBounds.x - 0.5f, maxBounds.y, maxBounds.z));

            playerCollider = gameObject.GetComponent<BoxCollider>();

            limitX = new Vector2(
                camera.ViewportToWorldPoint(new Vector3(0f, 1f)).x + playerCollider.bounds.extents.x,
                camera.ViewportToWorldPoint(new Vector3(1f, 1f)).x - playerCollider.bounds.extents.x
            );
        }
    }

    // Установка магнита на опредленное время
    public IEnumerator SetMagnit(float time)
    {
        // The deadline is checked once per frame; a second call while one is running starts
        // another timer, and whichever finishes first clears the magnet.
        var timeDeactivated = Time.time + time;
        haveMagnit = true;
        magnitObject.SetActive(true);

        while (Time.time < timeDeactivated)
        {
            yield return new WaitForEndOfFrame();
        }

        haveMagnit = false;
        magnitObject.SetActive(false);
        gamefieldLink.RunAllBalls(Vector3.zero);
    }

    // Установка лазеров на опредленное время
    public IEnumerator SetLaser(float time)
    {
        var timeDeactivated = Time.time + time;
        hasLaser = true;

        while (Time.time < timeDeactivated)
        {
            yield return new WaitForEndOfFrame();
        }

        // Clearing hasLaser stops Update from firing, and the guns are hidden again.
        hasLaser = false;
        HideLaser();
    }

    // Атака из орудий платформемы
    public void Fire()
    {
        // Each volley takes two objects from the pool, one placed at each gun, and marks both as
        // firing.
        var projectile1 = Singleton<LasetProjectilePool>.Instance.GetPooledObject();
        projectile1.transform.position = gun1.transform.position;
        projectile1.SetActive(true);

        var projectile2 = Singleton<LasetProjectilePool>.Instance.GetPooledObject();
        projectile2.transform.position = gun2.transform.position;
        projectile2.SetActive(true);

        projectile1.GetComponent<LaserBeam>().SetFiring(true);
        projectile2.GetComponent<LaserBeam>().SetFiring(true);

        SingletonPrefab<SoundManager>.Instance.PlayLaserShotSound();
    }

    // Было активировано орудие платформы?
    public bool HasLaser()
    {
        return hasLaser;
    }

    // Был ли активировани магнит?
    public bool HasMagnit()
    {
        return haveMagnit;
    }

    // Показать орудия платформы
    public void ShowLaser()
    {
        // ShowLaser only reveals the guns; firing starts only when SetLaser sets hasLaser.
        if (!hasLaser)
        {
            gun1.gameObject.SetActive(true);
            gun2.gameObject.SetActive(true);
        }
    }

    // Скрыть орудия платформы
    private void HideLaser()
    {
        gun1.gameObject.SetActive(false);
        gun2.gameObject.SetActive(false);
    }

    // Установить каноичесике размеры платформы
    private void SetDefaultBounds()
    {
        tk2dUILayout.SetBounds(defaultMinBounds, defaultMaxBounds);

        limitX = new Vector2(
            camera.ViewportToWorldPoint(new Vector3(0f, 1f)).x + playerCollider.bounds.extents.x,
            camera.ViewportToWorldPoint(new Vector3(1f, 1f)).x - playerCollider.bounds.extents.x
        );
    }

    // Перезапустить аттрибуты платформы
    public void Reset()
    {
        // Stopping coroutines cancels any running SetMagnit or SetLaser timers, so they cannot
        // later clear flags or call RunAllBalls after the reset.
        StopAllCoroutines();

        hasLaser = false;
        HideLaser();

        haveMagnit = false;
        magnitObject.SetActive(false);

        // Restores the bounds captured by InitPlayer and recomputes the limits from the collider's
        // half-width.
        SetDefaultBounds();
        HideLaser();
    }
}
