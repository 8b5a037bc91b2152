using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The stand-in's own rules that the jobs rest on where their tests would not see a fault.</summary>
public class EngineTests : GameTest
{
    class Holder : MonoBehaviour
    {
        public List<Transform> parts;
        public Transform outside;
        public int count;
        public int woken;
        void Awake() { woken++; }
    }

    [Fact]
    public void Instantiate_copies_the_tree_and_points_references_inside_it_at_the_copies()
    {
        var outside = new GameObject("outside").transform;
        Engine.BuildingAsset = true;
        var prefab = new GameObject("prefab");
        var part = new GameObject("part");
        part.transform.SetParent(prefab.transform);
        part.AddComponent<SpriteRenderer>().color = Color.red;
        var holder = prefab.AddComponent<Holder>();
        holder.parts = new List<Transform> { part.transform };
        holder.outside = outside;
        holder.count = 3;
        Engine.BuildingAsset = false;

        var copy = Object.Instantiate(prefab);
        var copied = copy.GetComponent<Holder>();
        Assert.Equal("prefab(Clone)", copy.name);
        Assert.Same(copy.transform.Find("part"), copied.parts[0]);
        Assert.Same(outside, copied.outside);
        Assert.Equal((3, 1, 0), (copied.count, copied.woken, holder.woken));
        Assert.Equal(Color.red, copy.transform.Find("part").GetComponent<SpriteRenderer>().color);

        Object.Destroy(copy);
        Engine.Step();
        Assert.True(copy == null && copied == null);
        Assert.Null(GameObject.Find("prefab(Clone)"));
    }
}
