/*
 * Holds the numbers that describe one weapon, rocket, turret or special weapon, filled in by one
 * of four setters that each write only their own subset of fields. Fields a setter does not name
 * keep whatever they held before, which is zero for a fresh struct.
 */
using UnityEngine;

/// <summary>
/// Being a struct, calling a setter on a copy, such as an element read out of a list, leaves the
/// original unchanged.
/// </summary>
public struct gun_parametrs
{
    public int type;//for all type
    public int level; //для ракет 
    public float radius;//for all type
    public float damage;//for all type
    public float vFire;
    public float vBullet;
    public int price; //для ракет и оружия
    public int num;
    public float v;
    public float attackTime;
    public float expirience; //for all type
    public float kShip;

    /// <summary>
    /// Fills the rocket-style fields; num, v and attackTime are left untouched.
    /// </summary>
    public void set(int type, int level, float radius, float damage, float vFire, float vBullet, int price, float expirience, float kShip)
    {
        this.type = type;
        this.level = level;
        this.radius = radius;
        this.damage = damage;
        this.vFire = vFire;
        this.vBullet = vBullet;
        this.price = price;
        this.expirience = expirience;
        this.kShip = kShip;
    }

    public void set(int type, float radius, float damage, int price) //для спец оружия
    {
        this.type = type;
        this.radius = radius;
        this.damage = damage;
        this.price = price;
    }

    public void set(int type, float v, float radius, float damage, float attackTime, int price) //для турели
    {
        this.type = type;
        this.v = v;
        this.radius = radius;
        this.damage = damage;
        this.attackTime = attackTime;
        this.price = price;
    }

    /// <summary>
    /// Like the turret setter but also stores num; level, vFire, vBullet, expirience and kShip are
    /// left untouched.
    /// </summary>
    public void setWN(int type, int num, float v, float radius, float damage, float attackTime, int price) //для оружия
    {
        this.type = type;
        this.num = num;
        this.v = v;
        this.radius = radius;
        this.damage = damage;
        this.attackTime = attackTime;
        this.price = price;
    }
}
