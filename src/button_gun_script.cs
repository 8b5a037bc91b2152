/*
 * A build-menu button for one placeable item. init picks an icon prefab and a price from the
 * level_loader tables by type, then reads that price back so Update can show it red whenever money
 * is short. A click through OnMouseDown or Activate passes the same gate of open menus, tutorial
 * preference, time scale and reload state, then activateIco places the icon on the button and, for
 * towers, shows tower bounds. StartReload blocks further activation until timeReloading seconds of
 * active play have passed, filling reloadImage meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class button_gun_script : MonoBehaviour
{

    public GameObject priceText;
    public GameObject activeState;
    public GameObject closeState;
    public Sprite gun_ico_sprite;

    private Transform cashTransform;
    private GameObject gun_ico;
    /// <summary>
    /// type chooses the table and icon prefab (0 towers, 1 bombs, 2 plane aim, 3 bomb help), and
    /// localType indexes within that table.
    /// </summary>
    private int type = 0;
    private int localType = 0;
    private bool isInit = false;
    private TextMeshProUGUI priceTextCash;
    private Color startColor;
    /// <summary>
    /// Stays -1 until init parses the price text, and Update skips recoloring while it is -1.
    /// </summary>
    private int price = -1;

    public Color wrongColor = Color.red;

    public Image reloadImage;
    /// <summary>
    /// True when ready. WaitReloading clears it and sets it again once the reload time has run.
    /// </summary>
    private bool isReload = true;
    public float timeReloading = 10.0f;

    /// <summary>
    /// Close and Open are ignored until init has run.
    /// </summary>
    public void Close()
    {
        if (isInit)
        {
            priceText.SetActive(false);
            activeState.SetActive(false);
            closeState.SetActive(true);
        }
    }

    public void Open()
    {
        if (isInit)
        {
            priceText.SetActive(true);
            activeState.SetActive(true);
            closeState.SetActive(false);
        }
    }

    public void init(int type, int localType)
    {
        this.type = type;
        this.localType = localType;
        cashTransform = transform;
        priceText.SetActive(true);
        activeState.SetActive(true);
        if (closeState != null)
        {
            closeState.SetActive(false);
        }

        // An optional child named "Air" is shown if the button has one.
        Transform direction = cashTransform.Find("Air");
        if (direction != null)
        {
            direction.gameObject.SetActive(true);
        }

        if (type == 0)
        {
            gun_ico = Instantiate(Resources.Load("prefabs/interface/game/gun_ico_2_0") as GameObject);
            gun_ico.GetComponent<GunIcoController2_0>().Init(type, localType, gun_ico_sprite);

            TextMeshProUGUI textMeshProUGUI = priceText.GetComponent<TextMeshProUGUI>();
            // Towers take the first entry of a nested list per localType, while the other types
            // index a flat list.
            gun_parametrs towerParams = level_loader.towerParametrs[localType][0];
            textMeshProUGUI.text = towerParams.price.ToString();

            // The image then only takes clicks on pixels with alpha of at least 0.5.
            activeState.GetComponent<Image>().alphaHitTestMinimumThreshold = 0.5f;
        }

        if (type == 1)
        {
            gun_ico = Instantiate(Resources.Load("prefabs/interface/game/gun_ico_2_0") as GameObject);
            gun_ico.GetComponent<GunIcoController2_0>().Init(type, localType, activeState.GetComponent<Image>().sprite);
            
            TextMeshProUGUI textMeshProUGUI = priceText.GetComponent<TextMeshProUGUI>();
            gun_parametrs towerParams = level_loader.bombParametrs[localType];
            textMeshProUGUI.text = towerParams.price.ToString();
        }

        if (type == 2)
        {
            gun_ico = Instantiate(Resources.Load("prefabs/interface/game/aim_air_ico_2_0") as GameObject);
            // Types 2 and 3 give the icon the button's own sprite and a reference back to this
            // button.
            gun_ico.GetComponent<GunIcoController2_0>().Init(type, localType, activeState.GetComponent<Image>().sprite, this);

            TextMeshProUGUI textMeshProUGUI = priceText.GetComponent<TextMeshProUGUI>();
            gun_parametrs towerParams = level_loader.planeParametrs[localType];
            textMeshProUGUI.text = towerParams.price.ToString();
        }

        if (type == 3)
        {
            gun_ico = Instantiate(Resources.Load("prefabs/interface/game/aim_bomb_help_ico_2_0") as GameObject);
            gun_ico.GetComponent<GunIcoController2_0>().Init(type, localType, activeState.GetComponent<Image>().sprite, this);

            TextMeshProUGUI textMeshProUGUI = priceText.GetComponent<TextMeshProUGUI>();
            gun_parametrs towerParams = level_loader.bombHelpParametrs[localType];
            textMeshProUGUI.text = towerParams.price.ToString();
        }

        // The price is read back from the text just written: "150" gives 150 and starts the
        // red/normal coloring, while text that will not parse leaves price at -1.
        isInit = true;
        try
        {
            priceTextCash = priceText.GetComponent<TextMeshProUGUI>();
            price = int.Parse(priceTextCash.text);
            startColor = priceTextCash.color;
        }
        catch
        {
            price = -1;
        }

    }

    public void activateIco()
    {
        gun_ico.transform.position = transform.position;
        gun_ico.SetActive(true);
        if (type == 0)
        {
            // Walks three levels of children under level_factory.towers and turns on the bounds of
            // every active tower.
            for (int j = 0; j < level_factory.towers.childCount; j++)
            {
                for (int i = 0; i < level_factory.towers.GetChild(j).childCount; i++)
                {
                    for (int t = 0; t < level_factory.towers.GetChild(j).GetChild(i).childCount; t++)
                    {
                        if (level_factory.towers.GetChild(j).GetChild(i).GetChild(t).gameObject.activeSelf)
                        {
                            level_factory.towers.GetChild(j).GetChild(i).GetChild(t).GetComponent<tower_controller>().visibleBound(true);
                        }
                    }
                }
            }
        }
    }
    
    private void Update()
    {
        if (price != -1)
        {
            // Example: money 90 and price 100 colors the price red; at money 100 or more it
            // returns to the color captured in init.
            if (interface_controller.money < price)
            {
                priceTextCash.color = wrongColor;
            }
            else
            {
                priceTextCash.color = startColor;
            }
        }
    }

    public void StartReload()
    {
        StartCoroutine(WaitReloading());
    }

    /// <summary>
    /// Time only accumulates while GameParametrs.ISPLAY is set, so pauses do not count. With
    /// timeReloading 10, five seconds of play gives a fill of 0.5.
    /// </summary>
    private IEnumerator WaitReloading()
    {
        isReload = false;
        reloadImage.fillAmount = 0;
        float time = 0;
        bool isOpenIntent = true;
        while(time < timeReloading)
        {
            if (GameParametrs.ISPLAY)
            {
                if (isOpenIntent)
                {
                    isOpenIntent = false;
                }
                time += Time.deltaTime;
                reloadImage.fillAmount = time / timeReloading;
            }
            yield return new WaitForEndOfFrame();
        }
        isReload = true;
    }

    /// <summary>
    /// Clicks are ignored while any game, win, lose or bonus menu shows. Until the
    /// AdviceGameStartGame preference exists, only the first tower button is allowed, and only
    /// while the first tower slot is inactive.
    /// </summary>
    public void OnMouseDown()
    {
        if (isInit && !game_menu_interface.isShow &&
            !WinGameMenu.IsShow && !LoseGameMenu.IsShow && !GameBonusMenuController.IsShow)
        {
            if (PrefManager.HasPref(PrefManager.AdviceGameStartGame) ||
                (type == 0 && localType == 0 && !level_factory.towers.GetChild(0).GetChild(0).GetChild(0).gameObject.activeSelf))
            {
                // A paused time scale or a reload still running blocks placement.
                if (Time.timeScale != 0 && isReload)
                {
                    activateIco();
                }
            }
        }
    }

    /// <summary>
    /// Applies the same checks as OnMouseDown, for callers that are not mouse events.
    /// </summary>
    public void Activate()
    {
        if (isInit && !game_menu_interface.isShow &&
            !WinGameMenu.IsShow && !LoseGameMenu.IsShow && !GameBonusMenuController.IsShow)
        {
            if (PrefManager.HasPref(PrefManager.AdviceGameStartGame) ||
                (type == 0 && localType == 0 && !level_factory.towers.GetChild(0).GetChild(0).GetChild(0).gameObject.activeSelf))
            {
                if (Time.timeScale != 0 && isReload)
                {
                    activateIco();
                }
            }
        }
    }

}
