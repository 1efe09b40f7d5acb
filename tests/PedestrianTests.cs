/*
 * Loads level 1 and steps game time to check the pedestrians' timing. The walker and hot-dog buyer
 * head for child waypoints of their path objects in order, the jogger moves along, and the old man
 * stays put for the first seconds. The off-mesh link generator is also checked for the links it
 * builds. The asserts are ordered by elapsed time, so moving a Play.Seconds call changes what each
 * check sees.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class PedestrianTests : SceneTest
{
    [Fact]
    public void PedestriansWalkTheirWaysInOrderEachInItsOwnTime()
    {
        Level(1, 1);
        NavMeshAgent walker = Scenes.Get<NavMeshAgent>("Walker"), buyer = Scenes.Get<NavMeshAgent>("HotDogBuyer");
        Transform walkerPath = Scenes.Get("WalkerPath").transform, buyerPath = Scenes.Get("BuyerPath").transform;
        Transform jogger = Scenes.Get("Jogger").transform, oldMan = Scenes.Get("OldMan").transform;
        Vector3 oldManHome = oldMan.position;

        // At 1.1 s the walker heads for its first waypoint with the walk clip, while the buyer has
        // no path yet.
        Play.Seconds(1.1f);
        Assert.Equal((walkerPath.GetChild(0).position, true), (walker.destination, walker.hasPath));
        Assert.Equal("walk", walker.GetComponent<Animation>().clip.name);
        Assert.False(buyer.hasPath);
        Assert.True(jogger.position.x > -10f);
        Assert.Equal(oldManHome, oldMan.position);

        // By 3.1 s the walker stands on that waypoint with no path and plays idle, and the old man
        // still has not moved.
        Play.Seconds(2f);
        Assert.Equal((walkerPath.GetChild(0).position, false), (walker.transform.position, walker.hasPath));
        Assert.Equal("idle", walker.GetComponent<Animation>().clip.name);
        Assert.Equal(oldManHome, oldMan.position);

        // He has moved by 5.6 s. By 7.1 s the walker and buyer aim at their next points, and the
        // jogger is within 0.15 on x of JoggerPath child 1.
        Play.Seconds(2.5f);
        Assert.NotEqual(oldManHome, oldMan.position);
        Play.Seconds(1.5f);
        Assert.Equal(walkerPath.GetChild(1).position, walker.destination);
        Assert.Equal(buyerPath.GetChild(0).position, buyer.destination);
        Assert.Equal(Scenes.Get("JoggerPath").transform.GetChild(1).position.x, jogger.position.x, 0.15);
        Assert.True(jogger.position.z > -10f);

        // The off-mesh links are made once from the pairs of children.
        UnityEngine.AI.OffMeshLink[] links = Scenes.Get("OffMeshLinks").GetComponents<UnityEngine.AI.OffMeshLink>();
        Assert.Equal(2, links.Length);
        Assert.Equal(("LinkEnd2", "LinkEnd3"), (links[1].startTransform.name, links[1].endTransform.name));
        // Once the links are built the generator is disabled, so they are not added again.
        Assert.False(Scenes.Get<OffMeshLinkGenerator>("OffMeshLinks").enabled);
    }
}
