/*
 * Pop-up menu for the selected tower. setTower fills in the level, upgrade cost and refund.
 * updateTower and deleteTower act only while no other game menu is open, time is running and the
 * menu is shown. Each frame after the first, a click that hits neither this menu's collider nor an
 * object tagged tower_interface closes the menu, but only once the tower-update advice key exists.
 * The upgrade price turns wrongColor while money is below it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class tower_menu : MonoBehaviour {

    public tower_controller tower;
    public Camera cam;

    public TMPro.TextMeshProUGUI levelText;
    public TMPro.TextMeshProUGUI updatePriceText;
    public TMPro.TextMeshProUGUI deletePriceText;

    public Color wrongColor;
    private Color startColor;
    private bool isInitColor;


    public level_loader loader;
    public GameObject handAdviceSetupTower;
    RaycastHit2D hitCurrent;

    bool firstTouch = true;
    int price = -1;
    public void setTower(tower_controller tower, bool isOnlyDamageXpUpdate) {
        GetComponent<BoxCollider2D>().enabled = true;
        GetComponentInParent<Animator>().SetBool("show", true);

        // The previous tower's radius is always hidden. Its interface is closed only when a
        // different tower is being selected, so reselecting the same tower keeps it open.
        if(this.tower != null) {
            this.tower.radius.parent.GetComponent<Animator>().SetBool("show", false);

            if(this.tower != tower && this.tower.towerInterface != null) {
                this.tower.towerInterface.Close();
            }
        }
        tower.radius.parent.GetComponent<Animator>().SetBool("show", true);
        this.tower = tower;

        // Update ignores its next call, so the click that opened the menu does not also close it.
        firstTouch = true;
        
        levelText.text = (tower.getLevel()+1).ToString();

        updatePriceText.text = tower.getUpdatePrice().ToString();

        // A price of 0 is shown as MAX. price stays 0 in that case, so money is never below it and
        // the colour stays normal.
        if(updatePriceText.text == 0.ToString()) {
            updatePriceText.text = "MAX";
        }

        // The refund shown is half the purchase price, so a price of 150 shows "+75".
        deletePriceText.text = "+" + (tower.getPrice() / 2).ToString();

        price = tower.getUpdatePrice();

        // The original colour is captured once, on the first call and before any recolouring, so
        // later calls cannot capture wrongColor by mistake.
        if(!isInitColor) {
            startColor = updatePriceText.color;
            isInitColor = true;
        }
        handAdviceSetupTower.SetActive(true);
    }

    public void updateTower() {
        if(!game_menu_interface.isShow && !WinGameMenu.IsShow && !LoseGameMenu.IsShow && !GameBonusMenuController.IsShow && Time.timeScale != 0 && GetComponentInParent<Animator>().GetBool("show")) {
            tower.updateLevel();
            PrefManager.SetPref(PrefManager.AdviceGameTowerUpdate, 1);
        }
    }

    public void deleteTower() {
        // Unlike upgrading, deleting also requires the AdviceGameStartGame key to exist.
        if(!game_menu_interface.isShow && !WinGameMenu.IsShow && !LoseGameMenu.IsShow && !GameBonusMenuController.IsShow && Time.timeScale != 0 && PrefManager.HasPref(PrefManager.AdviceGameStartGame) && GetComponentInParent<Animator>().GetBool("show")) {
            GetComponentInParent<Animator>().SetBool("show", false);
            tower.deleteTower();
        }
    }

    private void Update() {
        if(firstTouch) {
            firstTouch = false;
        } else {
            if(Input.GetMouseButtonDown(0)) {
                // A zero direction makes the ray a point test at the clicked world position.
                hitCurrent = Physics2D.Raycast((Vector2)cam.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

                // transform is null when nothing was hit, so the tag check runs only on a hit.
                if(hitCurrent.transform != null && hitCurrent.collider.CompareTag("tower_interface")) {
                    return;
                }

                // A miss leaves the collider null, which also differs from this collider and
                // closes the menu.
                if(hitCurrent.collider != gameObject.GetComponent<Collider2D>()) {
                    СloseMenu();
                }
            }
        }

        SetPriceUpdateTextColor();
    }
    private void SetPriceUpdateTextColor() {
        // price is -1 until the first setTower call, so no colour is applied before then.
        if(price != -1) {
            if(interface_controller.money < price) {
                updatePriceText.color = wrongColor;
            } else {
                updatePriceText.color = startColor;
            }
        }
    }

    private void СloseMenu() {
        // The menu cannot be closed by clicking away until the AdviceGameTowerUpdate key exists,
        // and updateTower is what writes it.
        if(PrefManager.HasPref(PrefManager.AdviceGameTowerUpdate)) {

            if(tower != null) {
                tower.radius.parent.GetComponent<Animator>().SetBool("show", false);

                if(tower.towerInterface != null) {
                    tower.towerInterface.Close();
                }
                if(loader != null) {
                    loader.OpenTowers();
                }
            }

            GetComponentInParent<Animator>().SetBool("show", false);
            // Turning the collider off stops this menu from catching clicks while hidden; setTower
            // turns it back on.
            GetComponent<BoxCollider2D>().enabled = false;
            tower = null;
        }
    }
}
