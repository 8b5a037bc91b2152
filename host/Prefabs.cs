/*
 * RegisterPrefabs builds every template object the level loads by path and registers each one.
 * That covers enemies, trails, bangs, rockets, bombs, a tower for each type and level, interface
 * pieces and the helper aircraft. Each template goes through Prefab, which keeps
 * Engine.BuildingAsset raised while a builder lambda adds components and children, then sets the
 * object's active state and registers it with Resources under its path. Trail, Guns, Emitter,
 * Tower and GunIco build the sub-parts that several templates share, using the Obj, UI, Img and
 * Sprite helpers of the class. Sizes passed to Sprite and new Sprite are in world units.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefabs the level instantiates, registered under their Resources paths with the game's own
/// classes on them. Art is blank: sprites of a plain size in world units.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// The object's name is the last path segment: "prefabs/tanks/tank_3" gives "tank_3", and a
    /// path with no slash keeps its whole text because LastIndexOf returns -1. Templates stay
    /// inactive unless active is true. The finally clears BuildingAsset even when build throws, so
    /// objects made afterwards are not built with the flag still raised.
    /// </summary>
    static void Prefab(string path, Action<GameObject> build, bool active = false)
    {
        Engine.BuildingAsset = true;
        try
        {
            var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            build(go);
            go.SetActive(active);
            Resources.Register(path, go);
        }
        finally { Engine.BuildingAsset = false; }
    }

    /// <summary>
    /// Adds one "trail" child carrying TrailCreator and returns a one-element list holding that
    /// child's transform, which is the form the controllers' trail field takes. Enemies ask for 20
    /// trail pieces and rockets for 10.
    /// </summary>
    static List<Transform> Trail(GameObject owner, int needNumTrail)
    {
        var trail = Obj("trail", owner.transform).AddComponent<TrailCreator>();
        trail.crossAspect = 1;
        trail.needNumTrail = needNumTrail;
        return new List<Transform> { trail.transform };
    }

    /// <summary>
    /// Registers one enemy under path plus id, so ("prefabs/tanks/tank_", 3) becomes
    /// "prefabs/tanks/tank_3". The explosion size is the sprite's width, so wider enemies get
    /// bigger bangs.
    /// </summary>
    static void Enemy<T>(string path, int id, float width, float height, int idTrail) where T : enemies_controller
    {
        Prefab(path + id, go =>
        {
            go.AddComponent<SpriteRenderer>().sprite = new Sprite(width, height);
            var enemy = go.AddComponent<T>();
            enemy.idTrail = idTrail;
            enemy.trail = Trail(go, 20);
            enemy.bangSize = width;
        });
    }

    /// <summary>
    /// Places count gun children 25 units ahead, spaced 10 units apart and centred on the tower's
    /// axis. For count 2, y is -5 and 5; for count 4, y is -15, -5, 5 and 15; a single gun sits at
    /// 0.
    /// </summary>
    static List<Tower_0_0_gun_controller> Guns(GameObject tower, int count)
    {
        var guns = new List<Tower_0_0_gun_controller>();
        for (int i = 0; i < count; i++)
        {
            var gun = Obj("gun_" + i, tower.transform);
            gun.transform.localPosition = new Vector3(25, (i - (count - 1) / 2f) * 10, 0);
            gun.AddComponent<Animator>();
            guns.Add(gun.AddComponent<Tower_0_0_gun_controller>());
        }
        return guns;
    }

    /// <summary>
    /// Puts the emitter 30 units ahead with ten inactive particle children, each with ParticleLife
    /// and a 20 by 20 animated "puff" sprite. numParticles is 10, matching the number of children
    /// made here.
    /// </summary>
    static MyEmitter Emitter(GameObject tower)
    {
        var go = Obj("emitter", tower.transform);
        go.transform.localPosition = new Vector3(30, 0, 0);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(10, 10);
        var emitter = go.AddComponent<MyEmitter>();
        emitter.speed = 300; emitter.startScale = 0.3f; emitter.speedScale = 1.5f; emitter.deltaAngle = 15; emitter.numParticles = 10;
        for (int i = 0; i < 10; i++)
        {
            var particle = Obj("particle_" + i, go.transform, false);
            particle.AddComponent<ParticleLife>();
            Sprite("puff", particle.transform, 20, 20).AddComponent<Animator>();
        }
        return emitter;
    }

    /// <summary>Each tower type's controller and the parts it is wired to (see the tower types
    /// of level_loader: 0 and 3 share tower0_controller).</summary>
    static tower_controller Tower(GameObject go, int type)
    {
        switch (type)
        {
            case 0:
            case 3:
                var gun = go.AddComponent<tower0_controller>();
                // Types 0 and 3 share a controller. Type 0 gets two guns and a bang size of 20;
                // type 3 gets one gun, a bang size of 30 and is the only one of the pair that
                // searches for air targets.
                gun.guns = Guns(go, type == 0 ? 2 : 1);
                gun.sizeBang = type == 0 ? 20 : 30;
                gun.isAirTypeTargetFind = type == 3;
                return gun;
            case 1:
                var rockets = go.AddComponent<tower1_controller>();
                rockets.guns = Guns(go, 2);
                rockets.isAirTypeTargetFind = true;
                return rockets;
            case 2:
                var snow = go.AddComponent<tower2_controller>();
                snow.snowEmitter = Emitter(go);
                return snow;
            // Type numbers and controller class numbers diverge from here on: type 4 uses
            // tower3_controller, type 5 uses tower4_controller, type 6 uses tower5_controller and
            // type 7 uses tower7_controller.
            case 4:
                var fire = go.AddComponent<tower3_controller>();
                fire.fireEmitter = Emitter(go);
                return fire;
            case 5:
                var battery = go.AddComponent<tower4_controller>();
                battery.guns = Guns(go, 4);
                return battery;
            case 6:
                var lightning = go.AddComponent<tower5_controller>();
                lightning.toolTransform = Obj("tool", go.transform).transform;
                return lightning;
            case 7:
                var artillery = go.AddComponent<tower7_controller>();
                artillery.guns = Guns(go, 2);
                artillery.isOneShoot = true;
                return artillery;
            // RegisterPrefabs passes types 0 to 8, so this branch builds type 8; any other value
            // would land here as well. Each of the two planes carries two bare gun children.
            default:
                var planes = go.AddComponent<tower8_controller>();
                planes.planes = new List<Transform>();
                for (int i = 0; i < 2; i++)
                {
                    var plane = Sprite("plane_" + i, go.transform, 30, 30);
                    Obj("gun_0", plane.transform); Obj("gun_1", plane.transform);
                    planes.planes.Add(plane.transform);
                }
                planes.planeSpeed = 150; planes.planeSpeedRotate = 120;
                planes.isAirTypeTargetFind = true;
                return planes;
        }
    }

    /// <summary>
    /// The icon is a trigger circle collider with three 100 by 100 sprites: radius and bound start
    /// visible, and unRadius starts hidden. The gun sprite is placed under an extra "ghost" child,
    /// and wrongPosColor is half-transparent red.
    /// </summary>
    static void GunIco(string path)
    {
        Prefab(path, go =>
        {
            var ico = go.AddComponent<GunIcoController2_0>();
            var collider = go.AddComponent<CircleCollider2D>();
            collider.isTrigger = true;
            ico.radiusSr = Sprite("radius", go.transform, 100, 100).GetComponent<SpriteRenderer>();
            ico.boundSr = Sprite("bound", go.transform, 100, 100).GetComponent<SpriteRenderer>();
            ico.unRadiusSr = Sprite("unRadius", go.transform, 100, 100, false).GetComponent<SpriteRenderer>();
            ico.gun = Sprite("gun", Obj("ghost", go.transform).transform, 60, 60).transform;
            ico.wrongPosColor = new Color(1, 0, 0, 0.5f);
        });
    }

    /// <summary>Registers every prefab the level scenes load.</summary>
    public static void RegisterPrefabs()
    {
        // Widths grow by 2 per index: tank_0 is 60 wide and tank_19 is 98. Tanks use trail id 0,
        // planes 2 and ships 3, and trail id 1 goes to rockets.
        for (int i = 0; i < 20; i++) Enemy<tank_controller>("prefabs/tanks/tank_", i, 60 + 2 * i, 40, 0);
        for (int i = 0; i < 12; i++) Enemy<plane_controller>("prefabs/planes/plane_", i, 60 + 2 * i, 50, 2);
        for (int i = 0; i < 9; i++) Enemy<ship_controller>("prefabs/ships/ship_", i, 80 + 2 * i, 40, 3);
        for (int i = 0; i < 10; i++)
            Prefab("prefabs/trails/trail_" + i, go =>
            {
                go.AddComponent<SpriteRenderer>().sprite = new Sprite(20, 10);
                go.AddComponent<trail_life>();
            });
        for (int i = 0; i < 12; i++)
            Prefab("prefabs/bangs/bang_" + i, go =>
            {
                go.AddComponent<SpriteRenderer>().sprite = new Sprite(60, 60);
                // The bang's Animator calls DeActivate on the bang's BangController at 0.5 s. The
                // lambda looks the component up when the event fires, so it is fine that
                // BangController is added after the Animator.
                go.AddComponent<Animator>().AddClipEvent(null, true, 0.5f, a => a.GetComponent<BangController>().DeActivate());
                go.AddComponent<BangController>().isRndRotation = true;
            });
        for (int i = 0; i < 3; i++)
        {
            // A per-iteration copy of the loop index, so each builder lambda captures its own type
            // value.
            int type = i;
            Prefab("prefabs/rockets/rocket_" + i, go =>
            {
                go.AddComponent<SpriteRenderer>().sprite = new Sprite(20, 8);
                go.AddComponent<time_life>();
                rocket_controller rocket;
                // rocket_1 uses rocket1_controller with rDamage 40 and rPogreshnost 20, and it is
                // the only rocket that does not search for air targets. rocket_0 and rocket_2 both
                // use rocket0_controller.
                if (type == 1)
                {
                    var unguided = go.AddComponent<rocket1_controller>();
                    unguided.rDamage = 40; unguided.rPogreshnost = 20;
                    rocket = unguided;
                }
                else rocket = go.AddComponent<rocket0_controller>();
                rocket.isAirTypeTargetFind = type != 1;
                rocket.distCollideRoot = 10;
                rocket.idTrail = 1;
                rocket.trail = Trail(go, 10);
            });
        }
        for (int i = 0; i < 5; i++)
            Prefab("prefabs/bombs/bomb_" + i, go =>
            {
                go.AddComponent<SpriteRenderer>().sprite = new Sprite(30, 30);
                Obj("point", go.transform);
                go.AddComponent<bomb1_controller>();
            });
        Prefab("prefabs/flash/flash_0", go =>
        {
            go.AddComponent<SpriteRenderer>().sprite = new Sprite(100, 10);
            go.AddComponent<flash_bullet>();
        });
        // 9 types times 8 levels gives 72 tower prefabs at paths such as
        // "prefabs/towers/tower_2/tower_5". All eight levels of one type are built the same way.
        for (int type = 0; type < 9; type++)
            for (int level = 0; level < 8; level++)
            {
                int t = type;
                Prefab("prefabs/towers/tower_" + type + "/tower_" + level, go =>
                {
                    var tower = Tower(go, t);
                    // The "base" sprite becomes the turning part the controller rotates. The
                    // "bound" sprite starts hidden, and effects starts as an empty list.
                    tower.towerBase = Sprite("base", go.transform, 60, 60).transform;
                    Sprite("sprite", go.transform, 60, 60);
                    Sprite("bound", go.transform, 60, 60, false);
                    tower.effects = new List<GameObject>();
                });
            }
        // This prefab and the tower interface below are registered active; every other template
        // here stays inactive.
        Prefab("prefabs/interface/game/radius", go =>
        {
            go.AddComponent<Animator>();
            Sprite("radius", go.transform, 100, 100);
            Sprite("unRadius", go.transform, 100, 100, false);
        }, true);
        Prefab("prefabs/interface/game/Tower Interface v2", go =>
        {
            var face = go.AddComponent<TowerInterfaceController>();
            UI("panel", go.transform).AddComponent<Animator>();
            face.expirienceImage = Img("XP", go.transform);
            face.starsBronzeImage = Img("Bronze", go.transform, false);
            face.starsSilverImage = Img("Silver", go.transform, false);
            face.starsGoldImage = Img("Gold", go.transform, false);
            face.starsBrillImage = Img("Brill", go.transform, false);
        }, true);
        Prefab("prefabs/interface/game/Tower Interface LevelUp Sign", go =>
        {
            var sign = go.AddComponent<TowerInterfaceLevelUpSign>();
            sign.starsBronzeGameObject = UI("Bronze", go.transform, false);
            sign.starsSilverGameObject = UI("Silver", go.transform, false);
            sign.starsGoldGameObject = UI("Gold", go.transform, false);
            sign.starsBrillGameObject = UI("Brill", go.transform, false);
            // The sign hides itself by calling Disable one second into its clip.
            go.AddComponent<Animator>().AddClipEvent(null, true, 1f, a => a.GetComponent<TowerInterfaceLevelUpSign>().Disable());
        });
        GunIco("prefabs/interface/game/gun_ico_2_0");
        GunIco("prefabs/interface/game/aim_air_ico_2_0");
        GunIco("prefabs/interface/game/aim_bomb_help_ico_2_0");
        // Nine 10 by 10 marker prefabs, each registered under prefabs/interface/ followed by its
        // name.
        foreach (var marker in new[] { "trail_road", "trail_air", "trail_ship", "trail_0", "trail_1", "trail_2", "multi_trail_road", "multi_trail_air", "multi_trail_ship" })
            Prefab("prefabs/interface/" + marker, go => go.AddComponent<SpriteRenderer>().sprite = new Sprite(10, 10));
        // Six prefabs each for attack planes and bomb help, built in the same pass with the same
        // index.
        for (int i = 0; i < 6; i++)
        {
            Prefab("prefabs/attack planes/attack_plane_" + i, go =>
            {
                go.AddComponent<SpriteRenderer>().sprite = new Sprite(60, 50);
                go.AddComponent<AttackPlaneController>();
            });
            Prefab("prefabs/bomb help/bomb_help_" + i, go =>
            {
                go.AddComponent<SpriteRenderer>().sprite = new Sprite(80, 60);
                go.AddComponent<BombHelpController>();
            });
        }
        Prefab("prefabs/attack planes/aim_air", go =>
        {
            go.AddComponent<SpriteRenderer>().sprite = new Sprite(100, 100);
            go.AddComponent<AimAttackPlanes>();
        });
        Prefab("prefabs/bomb help/aim_bomb_help", go =>
        {
            go.AddComponent<SpriteRenderer>().sprite = new Sprite(100, 100);
            go.AddComponent<AimBombHelp>();
        });
    }
}
