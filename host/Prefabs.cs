/*
 * Builds, once per process, the clips, textures and prefab objects that the scenes and scripts
 * take from these static fields. Ensure is the single entry point: a flag makes any later call
 * return at once, and the builders run in an order where textures exist before MakeInterface reads
 * AvatarBG. Each builder assembles a hierarchy with the Build helpers and passes it to Prefab,
 * whose result goes into a field. WindowPrefabs.Make runs last.
 */
using UnityEngine;
using static Build;

/// <summary>
/// The prefabs the scripts instantiate, made once per process (prefabs outlive scenes and engine
/// resets). Sizes are in interface pixels (the scenes' roots scale 64 of them to a world unit).
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// Every field stays null until Ensure has run.
    /// </summary>
    public static GameObject Bubble, Baby, SimpleScore, BonusScore, AimDot, Arrow;
    public static GameObject PlayerAvatar, LoadingPanel, EnergyAnim, NewLevelParticles, GoalItem, LeaderAvatar;
    public static GameObject DestroyBubble, DestroyIce, DestroyTnt, DestroyLightning, DestroyStoneBreaker;
    public static GameObject IdleIce, IdleBats, IdlePrison, IdleDoom, Hit;
    public static AudioClip[] Music, Sounds;
    public static Texture2D BgForest, BgCave, BgIce, BgWater, BgMystical, AvatarBG;

    static bool _made;

    public static void Ensure()
    {
        if (_made)
        {
            return;
        }
        // The flag is set before any building, so a second call, even one made while building is
        // still under way or after a step has thrown, returns without building again.
        _made = true;

        // Ten music clips and thirteen sounds, each made by Art.Clip from a name and a number,
        // stored in this order.
        Music = new[]
        {
            Art.Clip("menu_music", 60), Art.Clip("forest", 60), Art.Clip("cave", 60), Art.Clip("ice", 60),
            Art.Clip("water", 60), Art.Clip("mystical", 60), Art.Clip("mainTheme", 60), Art.Clip("menuTheme", 60),
            Art.Clip("win", 3), Art.Clip("loose", 3),
        };
        Sounds = new[]
        {
            Art.Clip("5_shots_left", 1), Art.Clip("baby", 1), Art.Clip("bubble_pop", 0.3f), Art.Clip("go", 1),
            Art.Clip("goal_completed", 2), Art.Clip("lose", 2), Art.Clip("menu_button", 0.2f), Art.Clip("negative", 0.5f),
            Art.Clip("new_high_score", 2), Art.Clip("ready", 1), Art.Clip("win", 2), Art.Clip("ach", 1), Art.Clip("buttonclick", 0.2f),
        };
        // The five backgrounds match the 768 by 1024 size that GameScene scales its background to;
        // AvatarBG is 100 by 100.
        BgForest = Art.Texture(768, 1024);
        BgCave = Art.Texture(768, 1024);
        BgIce = Art.Texture(768, 1024);
        BgWater = Art.Texture(768, 1024);
        BgMystical = Art.Texture(768, 1024);
        AvatarBG = Art.Texture(100, 100);

        MakeBubble();
        MakeBaby();
        MakeScores();
        MakeParticles();
        // MakeInterface must follow the texture lines above, because the avatar prefab uses
        // AvatarBG.
        MakeInterface();
        WindowPrefabs.Make();
    }

    /// <summary>
    /// A bubble: its sprite (108 px, the diameter the grid's spacing is built on) and counter
    /// label, a sphere collider (sized by BubbleCreator), a kinematic body for trigger contacts and
    /// the falling behaviour that SimpleFallingBehaviour switches on.
    /// </summary>
    static void MakeBubble()
    {
        GameObject go = Obj("Bubble", null);
        go.layer = Layer("Bubble");
        // The scale the code gives a bubble that joins the grid (addMovingBubble: Vector2.one). A sphere
        // scales by its object's largest axis: a z of 1 under the grid's (0.44, 0.44, 1) made the
        // grid's spheres 1/0.44 times too large, so shots touched deeper bubbles first.
        go.transform.localScale = Vector2.one;
        Bubble bubble = go.AddComponent<Bubble>();
        // The sprite is DiameterBubble square; the sphere's radius is left for BubbleCreator to
        // set.
        bubble.sprite = Sprite("sprite", go.transform, "", Vector3.zero, GameScreenConsts.DiameterBubble, GameScreenConsts.DiameterBubble);
        bubble.label = Label("label", go.transform, "", new Vector3(0, 0, -1));
        bubble.label.enabled = false;
        // A trigger sphere plus a kinematic, gravity-free Rigidbody lets the bubble receive
        // trigger contacts without physics moving it.
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.isKinematic = true;
        // FallingBubble is added disabled, for SimpleFallingBehaviour to switch on.
        go.AddComponent<FallingBubble>().enabled = false;
        Bubble = Prefab(go);
    }

    /// <summary>A baby lemur: falls (a body with gravity) until it lands on the Floor.</summary>
    static void MakeBaby()
    {
        GameObject go = Obj("Baby", null);
        go.layer = Layer("Falling");
        go.transform.localScale = new Vector3(0.6f, 0.6f, 1);
        Baby baby = go.AddComponent<Baby>();
        baby.go_flight = Sprite("flight", go.transform, "baby_flight", Vector3.zero, 60, 60).gameObject;
        UISpriteAnimation joy = Art.SpriteAnimation("joy", go.transform, "baby_joy_", 12, false);
        baby.joyAnimation = joy;
        baby.go_joy = joy.gameObject;
        baby.go_loss = Art.SpriteAnimation("loss", go.transform, "baby_loss_", 12, true).gameObject;
        baby.go_stroll = Sprite("stroll", go.transform, "baby_stroll", Vector3.zero, 60, 60).gameObject;
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        // A sphere scales by its object's largest axis, here z = 1, so the 30 radius stays 30
        // despite the 0.6 x and y scale.
        sphere.radius = 30;
        sphere.isTrigger = true;
        // The default Rigidbody is non-kinematic with gravity on, which is what makes the baby
        // fall.
        go.AddComponent<Rigidbody>();
        Baby = Prefab(go);
    }

    static void MakeScores()
    {
        GameObject score = Obj("SimpleScore", null);
        // The score label's size comes from its 36 by 36 scale.
        score.transform.localScale = new Vector3(36, 36, 1);
        score.AddComponent<UILabel>();
        score.AddComponent<ScorePopupLabel>();
        SimpleScore = Prefab(score);

        // The bonus label rises, then fades out.
        GameObject bonus = Obj("BonusScore", null);
        bonus.AddComponent<UILabel>();
        BonusScoreLabel bl = bonus.AddComponent<BonusScoreLabel>();
        bl.headerLabel = Label("header", bonus.transform, "", new Vector3(0, 25, 0));
        bl.scoreLabel = Label("score", bonus.transform, "", new Vector3(0, -25, 0));
        foreach (UILabel l in new[] { bl.headerLabel, bl.scoreLabel })
        {
            // Both labels hold full alpha for 1.2 s, then fade out over 0.5 s, so they are gone
            // 1.7 s in.
            TweenAlpha fade = l.gameObject.AddComponent<TweenAlpha>();
            fade.from = 1;
            fade.to = 0;
            fade.delay = 1.2f;
            fade.duration = 0.5f;
        }
        BonusScore = Prefab(bonus);

        GameObject dot = Obj("AimDot", null);
        dot.transform.localScale = new Vector3(20, 20, 1);
        dot.AddComponent<UISprite>().spriteName = "waypoint_blue";
        AimDot = Prefab(dot);

        GameObject arrow = Obj("Arrow", null);
        arrow.layer = Layer("Interface");
        UISprite arrowSprite = Sprite("arrow", arrow.transform, "tutorial_arrow", Vector3.zero, 60, 80);
        arrowSprite.gameObject.AddComponent<TweenPosition>().enabled = false;
        SetLayer(arrow, Layer("Interface"));
        Arrow = Prefab(arrow);
    }

    /// <summary>
    /// The helper pairs a ParticleSystem with a ParticleItem carrying timeLife; a value of 0 is
    /// used for the Idle effects.
    /// </summary>
    static GameObject Particle(string name, float timeLife)
    {
        GameObject go = Obj(name, null);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<ParticleItem>().timeLife = timeLife;
        return Prefab(go);
    }

    static void MakeParticles()
    {
        DestroyBubble = Particle("DestroyBubble", 1f);
        DestroyIce = Particle("DestroyIce", 1f);
        DestroyTnt = Particle("DestroyTnt", 1.5f);
        DestroyLightning = Particle("DestroyLightning", 1.5f);
        DestroyStoneBreaker = Particle("DestroyStoneBreaker", 1.5f);
        // Idle particles live as long as their bubble, which gives them back.
        IdleIce = Particle("IdleIce", 0);
        IdleBats = Particle("IdleBats", 0);
        IdlePrison = Particle("IdlePrison", 0);
        IdleDoom = Particle("IdleDoom", 0);
        Hit = Particle("Hit", 0.5f);

        // The new-level particles get no ParticleItem, so they have no timeLife.
        GameObject stars = Obj("NewLevelParticles", null);
        stars.AddComponent<ParticleSystem>();
        NewLevelParticles = Prefab(stars);
    }

    static void MakeInterface()
    {
        // Resources.Load("Prefabs/Interface/PlayerAvatar"): a background and the picture.
        GameObject avatar = Obj("PlayerAvatar", null);
        avatar.layer = Layer("Interface");
        Texture("bg", avatar.transform, AvatarBG);
        Texture("avatar", avatar.transform, null, new Vector3(0, 0, -1));
        SetLayer(avatar, Layer("Interface"));
        // Only this prefab is given a path, the one in the comment above.
        PlayerAvatar = Prefab(avatar, "Prefabs/Interface/PlayerAvatar");

        GameObject loading = Obj("LoadingPanel", null);
        Sprite("background", loading.transform, "loading_bg", Vector3.zero, 768, 1024);
        Label("lbl_loading", loading.transform, "Loading...", new Vector3(0, 0, -1));
        SetLayer(loading, Layer("Interface"));
        LoadingPanel = Prefab(loading);

        // The energy drop played before a level loads (its default clip).
        GameObject energy = Obj("EnergyAnim", null);
        Sprite("energy", energy.transform, "energy", Vector3.zero, 60, 60);
        // The energy object gets a single clip, energy_spend, 1 long.
        Art.Animation(energy, Art.Anim("energy_spend", 1f));
        SetLayer(energy, Layer("Interface"));
        EnergyAnim = Prefab(energy);

        GameObject item = Obj("GoalItem", null);
        GoalsItem goal = item.AddComponent<GoalsItem>();
        goal.message = Label("message", item.transform);
        // The completion tick sits 200 to the right of the message and starts inactive.
        goal.complete = Sprite("complete", item.transform, "goal_done", new Vector3(200, 0, 0), 40, 40);
        goal.complete.gameObject.SetActive(false);
        SetLayer(item, Layer("Interface"));
        GoalItem = Prefab(item);

        GameObject leader = Obj("LeaderAvatar", null);
        LeaderBoard_Avatar la = leader.AddComponent<LeaderBoard_Avatar>();
        // The leader avatar's picture starts with the sprite name "icon1", with the score label 60
        // below it and the name label 60 above.
        la.picture = Sprite("picture", leader.transform, "icon1", Vector3.zero, 80, 80);
        la.score = Label("score", leader.transform, "", new Vector3(0, -60, 0));
        la.nameLabel = Label("name", leader.transform, "", new Vector3(0, 60, 0));
        SetLayer(leader, Layer("Interface"));
        LeaderAvatar = Prefab(leader);
    }
}
