/*
 * Covers gameplay parts: the arcade builder and finish trigger, bombs and the avatars they break,
 * the random pattern chain with its backgrounds, camera fitting and intro, the rigidbody recorder,
 * the FPS counter, the sprite animator and timed fragments. Hero builds a player on layer 8 with a
 * rigidbody, collider, standard avatar and a shared GameplayData. Bomb and Services add a bomb and
 * the audio, particle and camera-shake singletons it uses. Physics and animation messages are sent
 * by hand, Random is reseeded where draws are checked, and Engine.Run and Frame advance time.
 */
using System.Collections.Generic;
using System.Linq;
using CylaLin.GameEvents;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameplayTests : World
{
    /// <summary>
    /// Counts OnEachInitialization calls; placed on exit points to count how often patterns are
    /// initialized.
    /// </summary>
    class Probe : AbstractPatternBehaviour { public int n; public override void OnEachInitialization() => n++; }

    /// <summary>
    /// Vectors count as equal within 0.01, and the actual value becomes the failure message.
    /// </summary>
    static void Near(Vector3 e, Vector3 a) => Assert.True((e - a).magnitude < 0.01f, "" + a);
    static readonly Vector3 Home = new Vector3(0, 0, -10);
    static Vector3 X(float x) => new Vector3(x, 0, 0);
    static GameObject Mesh() => Make<MeshRenderer>().gameObject;
    static GameObject Face(PlayableCharacter h) => ((StandartCharacterAvatar)h.avatar).mesh_avatar_default;
    /// <summary>
    /// Delivers a collision with the given component's collider, as physics would on contact.
    /// </summary>
    static void Touch(KillingBomb b, Component c) => b.SendMessage("OnCollisionEnter", new Collision(c.GetComponent<Collider>()));

    int died;
    GameplayData gd;

    /// <summary>
    /// Layer 8 is the layer the bomb arms on, and onDeath counts deaths into died.
    /// </summary>
    PlayableCharacter Hero(Vector3 at = default)
    {
        var h = Make<PlayableCharacter>();
        h.onDeath = () => died++;
        Make<GameplayData>();
        gd = GameplayData.instance;
        (h.gameObject.layer, h.transform.position) = (8, at);
        h.rigidBody = h.gameObject.AddComponent<Rigidbody>();
        h.gameObject.AddComponent<SphereCollider>();
        var av = Make<StandartCharacterAvatar>();
        av.transform.parent = h.transform;
        (av.mesh_avatar_default, av.mesh_avatar_action, h.avatar) = (Mesh(), Mesh(), av);
        Engine.Frame();
        return h;
    }

    /// <summary>
    /// A bomb with range 2 and a one-second timer. sleep decides whether it stays for Reinitialize
    /// or is destroyed after exploding. The lighter and decal start hidden; the idle lighter and
    /// graphics start shown.
    /// </summary>
    static KillingBomb Bomb(bool sleep)
    {
        var b = Make<KillingBomb>();
        GameObject Part(bool on) { var g = new GameObject(); g.transform.parent = b.transform; g.SetActive(on); return g; }
        (b.sleepForReinit, b.damageRange, b.detonationTimer) = (sleep, 2, 1);
        (b.spriteOfDecal, b.objectOfLighter, b.objectOfIdleLighter, b.bombGraphics) = (Part(false), Part(false), Part(true), Part(true));
        b.audioSource = Part(true).AddComponent<AudioSource>();
        b.bombCollider = b.gameObject.AddComponent<SphereCollider>();
        (b.clipCharging, b.clipExplosion, b.clipDeadlyExplosion) = (new AudioClip(), new AudioClip(), new[] { new AudioClip() });
        return b;
    }

    static (ParticleSystem, Animation) Services()
    {
        Make<AudioController>();
        Make<Procedures>();
        var p = Make<Particles>();
        p.explosionParticles = Make<ParticleSystem>();
        var cc = Make<CameraControl>();
        cc.shakingAnimation = cc.gameObject.AddComponent<Animation>();
        return (p.explosionParticles, cc.shakingAnimation);
    }

    [Fact]
    public void ArcadeBuilder_LearningPrefabOrDefault()
    {
        var b = Make<ArcadeBuilder>();
        GameObject L(int i) => Engine.MakePrefab(new GameObject("L" + i));
        (b.learning_1_prefab, b.learning_2_prefab, b.learning_3_prefab, b.learning_4_prefab) = (L(0), L(1), L(2), L(3));
        (b.playerExperience, b.defaultArcadeObject) = (ScriptableObject.CreateInstance<IntParameter>(), new GameObject());
        // Experience 0 to 3 instantiates the matching learning prefab and leaves the default
        // object off; 4 and -1 instantiate none and turn the default on.
        foreach (var v in new[] { 0, 1, 2, 3, 4, -1 })
        {
            b.defaultArcadeObject.SetActive(false);
            b.playerExperience.value = v;
            b.Build();
            Assert.Equal(v is >= 0 and < 4 ? (1, false) : (0, true), (Object.FindObjectsOfType<Transform>().Count(t => t.name == $"L{v}(Clone)"), b.defaultArcadeObject.activeSelf));
        }
    }

    [Fact]
    public void ArcadeFinish_StopsLivingHero_ConfettiAndRestart()
    {
        Application.LoadLevel("Arcade");
        var hero = Hero();
        int raised = 0;
        var f = Make<ArcadeFinishTrigger>();
        var box = f.gameObject.AddComponent<BoxCollider>();
        var gl = Make<GameEventListener>();
        (f.onTrigger = ScriptableObject.CreateInstance<GameEvent>()).RegisterListener(gl);
        gl.response.AddListener(() => raised++);
        var hc = hero.GetComponent<Collider>();
        // A collider that is not the hero's is ignored.
        f.SendMessage("OnTriggerEnter", Make<BoxCollider>());
        Assert.True(box.enabled && raised == 0);
        // The hero finishing disables the trigger box, gravity and the alive flag. A second entry
        // raises nothing more, and drag and angular drag end at 1.
        f.SendMessage("OnTriggerEnter", hc);
        Assert.False(box.enabled || hero.rigidBody.useGravity || gd.isHeroAlive);
        f.SendMessage("OnTriggerEnter", hc);
        Assert.Equal((1, 1f, 1f), (raised, hero.rigidBody.drag, hero.rigidBody.angularDrag));
        // Once finished, the hero is neither killed nor hidden by an explosion.
        hero.Explode(Vector3.zero);
        Assert.True(died == 0 && Face(hero).activeSelf);
        f.pointOfParticles1 = new GameObject().transform;
        (f.pointOfParticles2 = new GameObject().transform).position = X(3);
        var cf = f.confettiParticles = Make<ParticleSystem>();
        cf.gameObject.SetActive(false);
        // Confetti moves to the second point at x = 3 and emits 40 particles.
        f.Confetti();
        Assert.True(cf.gameObject.activeSelf && cf.emitted == 40);
        Near(X(3), cf.transform.position);
        // R reloads Arcade and destroys the hero; the next hero reuses the GameplayData and is
        // alive again.
        Engine.PressKey(KeyCode.R);
        Engine.Frame();
        Assert.True(hero == null && Application.loadedLevelName == "Arcade");
        var kept = gd;
        Hero();
        Assert.True(gd == kept && gd.isHeroAlive);
    }

    [Fact]
    public void Bomb_ArmsOnLayer8_ExplodesHeroInRange()
    {
        var (ps, anim) = Services();
        var hero = Hero(X(1));
        var frags = ((StandartCharacterAvatar)hero.avatar).breakingBodyFragments = Frags(hero.avatar);
        var b = Bomb(true);
        // Only layer 8 arms the bomb: lighter on, idle lighter off and the charging clip playing.
        // A second touch does not restart it, so the cleared clip stays null.
        Touch(b, Make<BoxCollider>());
        Assert.False(b.objectOfLighter.activeSelf);
        Touch(b, hero);
        Assert.True(b.objectOfLighter.activeSelf && !b.objectOfIdleLighter.activeSelf && b.audioSource.isPlaying);
        Assert.Same(b.clipCharging, b.audioSource.clip);
        b.audioSource.clip = null;
        Touch(b, hero);
        Assert.Null(b.audioSource.clip);
        // At x = 5 the hero is outside range 2 when the timer fires, between 0.9 and 1.1 s. The
        // plain explosion, with 30 particles and a strong shake, leaves the hero alive; the
        // sleeping bomb stays, hidden, with its decal still parented.
        hero.transform.position = X(5);
        Engine.Run(0.9f);
        Assert.Equal(0, ps.emitted);
        Engine.Run(0.2f);
        Assert.True(gd.isHeroAlive && Face(hero).activeSelf);
        Assert.Same(b.clipExplosion, b.audioSource.clip);
        Assert.Equal((30, "strong"), (ps.emitted, anim.lastPlayed));
        Assert.False(b.bombGraphics.activeSelf || b.bombCollider.enabled || b == null);
        Assert.True(b.spriteOfDecal.activeSelf && b.spriteOfDecal.transform.parent == b.transform);
        // Reinitialize restores the graphics, collider and idle lighter and hides the lighter and
        // decal.
        b.Reinitialize();
        Assert.True(b.bombGraphics.activeSelf && b.bombCollider.enabled && b.objectOfIdleLighter.activeSelf);
        Assert.False(b.objectOfLighter.activeSelf || b.spriteOfDecal.activeSelf);
        // At x = 1, within range, the deadly clip plays. The hero dies, its face hides and the
        // fragments turn dynamic, the right-hand one flying in +x away from the bomb.
        hero.transform.position = X(1);
        Touch(b, hero);
        Engine.Run(1.1f);
        Assert.Same(b.clipDeadlyExplosion[0], b.audioSource.clip);
        Assert.False(gd.isHeroAlive || Face(hero).activeSelf || frags[0].isKinematic);
        Assert.True(died == 1 && frags[0].velocity.x > 0);
        // A non-sleeping bomb is destroyed after exploding, but its decal and audio source
        // survive, detached.
        b = Bomb(false);
        Touch(b, hero);
        Engine.Run(1.1f);
        Assert.Same(b.clipExplosion, b.audioSource.clip);
        Assert.True(died == 2 && b == null && b.spriteOfDecal.activeSelf && b.spriteOfDecal && b.audioSource);
        Assert.Null(b.spriteOfDecal.transform.parent ?? b.audioSource.transform.parent);
    }

    /// <summary>
    /// Three hidden kinematic fragments at local right, up and left under the avatar, with
    /// renderers off, so the burst has to reveal them.
    /// </summary>
    static Rigidbody[] Frags(AbstractAvatar a) => new[] { Vector3.right, Vector3.up, Vector3.left }.Select(p =>
    {
        var r = Make<Rigidbody>();
        (r.gameObject.AddComponent<MeshRenderer>().enabled, r.isKinematic, r.transform.parent) = (false, true, a.transform);
        r.transform.localPosition = p;
        r.gameObject.SetActive(false);
        return r;
    }).ToArray();

    // Replays the seeded draws.
    static void Burst(AbstractAvatar a, System.Action<Rigidbody[]> set)
    {
        // v and w are the throw's linear and angular velocity, and bomb is the explosion point.
        Vector3 v = X(1), w = new Vector3(0, 0, 2), bomb = new Vector3(0, -2, 0);
        foreach (var explode in new[] { false, true })
        {
            var f = Frags(a);
            set(f);
            // Reseeding before the avatar's call and again before checking makes the checks draw
            // the same numbers, in the order velocity then angular velocity for each fragment.
            Random.InitState(5);
            if (explode) a.UnhideAndExplodeBodyParts(bomb, 0, 0); else a.UnhideAndThrowBodyParts(Vector3.zero, v, w);
            Random.InitState(5);
            foreach (var r in f)
            {
                Assert.True(r.gameObject.activeSelf && r.GetComponent<Renderer>().enabled && !r.isKinematic && r.transform.parent == null);
                var p = r.position;
                // Explode: speed 500 to 1500 away from the bomb, and spin only about z in -300 to
                // 300. Throw: v plus w × p plus 0.12 outward, all scaled by 50 to 100, with spin w
                // scaled the same way.
                Near(explode ? (p - bomb).normalized * Random.Range(500, 1500) : (v + Vector3.Cross(w, p) + p.normalized * 0.12f) * Random.Range(50f, 100f), r.velocity);
                Near(explode ? new Vector3(0, 0, Random.Range(-300, 300)) : w * Random.Range(50f, 100f), r.angularVelocity);
            }
        }
    }

    [Fact]
    public void RagdollAvatar_FacesKickHideAndBurst()
    {
        var a = Make<RagdollCharacterAvatar>();
        (a.defaultFace, a.actionFace) = (Make<MeshRenderer>(), Make<MeshRenderer>());
        (a.headRigidBody, a.skinObjects) = (Make<Rigidbody>(), new[] { new GameObject() });
        Engine.Frame();
        // After a frame the head's max angular velocity is 100. The action face spins the head at
        // -5 about z, which becomes -10 while A is held.
        Assert.Equal(100f, a.headRigidBody.maxAngularVelocity);
        a.SetActionAvatar();
        Assert.Equal((false, true, -5f), (a.defaultFace.enabled, a.actionFace.enabled, a.headRigidBody.angularVelocity.z));
        Engine.PressKey(KeyCode.A);
        Engine.Frame();
        Assert.Equal(-10f, a.headRigidBody.angularVelocity.z);
        a.SetDefaultAvatar();
        Assert.Equal((true, false), (a.defaultFace.enabled, a.actionFace.enabled));
        a.HideAvatar();
        Assert.False(a.skinObjects[0].activeSelf);
        Burst(a, f => a.breakingBodyFragments = f);
    }

    [Fact]
    public void StandartAvatar_FacesHideAndBurst()
    {
        var a = Make<StandartCharacterAvatar>();
        (a.mesh_avatar_default, a.mesh_avatar_action) = (Mesh(), Mesh());
        // The two meshes swap active states; hiding both deactivates them and disables their
        // renderers.
        a.SetActionAvatar();
        Assert.Equal((true, false), (a.mesh_avatar_action.activeSelf, a.mesh_avatar_default.activeSelf));
        a.SetDefaultAvatar();
        Assert.Equal((false, true), (a.mesh_avatar_action.activeSelf, a.mesh_avatar_default.activeSelf));
        a.HideAvatar();
        foreach (var m in new[] { a.mesh_avatar_default, a.mesh_avatar_action })
            Assert.False(m.activeSelf || m.GetComponent<Renderer>().enabled);
        Burst(a, f => a.breakingBodyFragments = f);
    }

    [Fact]
    public void RandomPatterns_ChainsSegmentsAtExitPoints()
    {
        // Seed 2 fixes which pattern follows. Each pattern's exit sits 10 units along x, with a
        // Probe counting initializations.
        Random.InitState(2);
        var hero = Hero();
        var bg = Make<ProceduralBackgroundSystem>();
        bg.backgrounds = new[] { new GameObject().transform, new GameObject().transform };
        var ps = Enumerable.Range(0, 3).Select(_ =>
        {
            var p = Make<Pattern>();
            (p.exitPoint = Make<Probe>().transform).parent = p.transform;
            p.exitPoint.localPosition = X(10);
            return p;
        }).ToArray();
        var bomb = Bomb(true);
        bomb.transform.parent = ps[0].transform;
        bomb.bombGraphics.SetActive(false);
        var rp = Make<RandomPatterns>();
        (rp.patterns, rp.backgroundOffset) = (ps.Select(p => p.gameObject).ToArray(), Vector3.up);
        // The first frame initializes pattern 0, which re-arms its child bomb's graphics.
        Engine.Frame();
        Assert.True(bomb.bombGraphics.activeSelf);
        Pattern prev = null, last = ps[0];
        // For each step k, at x = 10k + 4 only the previous and current patterns are active,
        // background k mod 2 sits at the current exit plus the up offset, and k + 1
        // initializations have happened. Moving to 10k + 6 places a different pattern at 10k + 10.
        for (int k = 0; k < 6; k++)
        {
            hero.transform.position = X(10 * k + 4);
            Engine.Frame();
            Assert.True(ps.Where(p => p.gameObject.activeSelf).ToHashSet().SetEquals(new[] { prev, last }.Where(p => p != null)));
            Near(X(10 * k + 10) + Vector3.up, bg.backgrounds[k % 2].position);
            Assert.Equal(k + 1, ps.Sum(p => p.exitPoint.GetComponent<Probe>().n));
            hero.transform.position = X(10 * k + 6);
            Engine.Frame();
            var next = ps.Single(p => p.gameObject.activeSelf && p.transform.position == X(10 * k + 10));
            Assert.NotSame(last, next);
            (prev, last) = (last, next);
        }
    }

    /// <summary>
    /// Resets the world; when a state is given, a GameModeMessage and an initializator set to that
    /// state are created first. The camera wants size 10 and starts at Home.
    /// </summary>
    static CameraProcedures CamProc(MonoEnumState? state)
    {
        Engine.Reset();
        if (state != null) { Make<GameModeMessage>(); Make<MonoInitializator>().statement = state.Value; }
        var a = Make<AspectRatioCameraSize>();
        (a.cam, a.desiredSize) = (a.gameObject.AddComponent<Camera>(), 10);
        a.transform.localPosition = Home;
        var cp = Make<CameraProcedures>();
        (cp.cam, cp.aspectCameraComponent) = (a.cam, a);
        Engine.Frame();
        return cp;
    }

    [Fact]
    public void Camera_FitsOrEases_ShakesAndFollows()
    {
        // Without a state, or with Next, the camera fits at once: no animation, the size component
        // removed, size 17.78 and position Home.
        foreach (var state in new MonoEnumState?[] { null, MonoEnumState.Next })
        {
            var cp = CamProc(state);
            Assert.True(!cp.IsAnimated() && cp.cam.GetComponent<AspectRatioCameraSize>() == null);
            Assert.Equal(17.78f, cp.cam.orthographicSize, 2);
            Near(Home, cp.cam.transform.localPosition);
        }
        // First plays the intro: size 0 at a set start position, part way there after Animate, and
        // settled to the fitted size and Home within 3 seconds.
        var intro = CamProc(MonoEnumState.First);
        Assert.True(intro.IsAnimated() && intro.cam.orthographicSize == 0);
        Near(new Vector3(2.93f, 14.15f, 1.16f), intro.cam.transform.localPosition);
        intro.Animate();
        Assert.InRange(intro.cam.orthographicSize, 1f, 17f);
        Engine.Run(3);
        Assert.Equal(17.78f, intro.cam.orthographicSize, 2);
        Near(Home, intro.cam.transform.localPosition);
        var (_, anim) = Services();
        CameraControl.instance.ShakeCameraWeak();
        Assert.Equal("weak", anim.lastPlayed);
        // The follower reaches the target at x = 5 on the first frame. With the target moved to x
        // = 10, one frame at speed 10 takes it only to x = 6.
        var f = Make<FollowToObject>();
        (f.targetObj = new GameObject().transform).position = X(5);
        f.speed = 10;
        Engine.Frame();
        Near(X(5), f.transform.position);
        f.targetObj.position = X(10);
        Engine.Frame();
        Near(X(6), f.transform.position);
    }

    [Fact]
    public void CharacterRecorder_RewindsWhileSpaceHeld()
    {
        // Positions 1, 2 and 3 are recorded. Holding space shows 3, 3, 2, 1 and then holds at 1
        // with the body kinematic. Releasing makes it dynamic after one frame, and a 9 recorded
        // after 7 rewinds straight back to 7.
        var rb = Make<Rigidbody>();
        Make<CharacterRecorder>().bodies = new List<RecordingRigidbody> { new RecordingRigidbody { body = rb } };
        var seen = new List<float>();
        void Step(float x = 0) { if (x > 0) rb.position = X(x); Engine.Frame(); seen.Add(rb.position.x); }
        Step(1); Step(2); Step(3);
        Engine.PressKey(KeyCode.Space);
        Step(); Step(); Step(); Step(); Step();
        Assert.True(rb.isKinematic);
        Engine.ReleaseKey(KeyCode.Space);
        Step();
        Assert.False(rb.isKinematic);
        Step(7);
        Engine.PressKey(KeyCode.Space);
        Step(9); Step();
        Assert.Equal(new[] { 1f, 2, 3, 3, 3, 2, 1, 1, 1, 7, 9, 7 }, seen);
    }

    [Fact]
    public void FPSCounter_FourReadingsASecondAtSpeed1()
    {
        // Hero also creates the GameplayData whose game speed is changed below.
        Hero();
        var text = Make<FPSCounter>().fpsTextMesh = Make<Text>();
        // 48 frames of 0.021 s span about a second. The text is cleared before each frame, so only
        // frames that write a reading are kept: four at normal speed (47, 47, 46, 46) and none at
        // half speed.
        List<string> Second() => Enumerable.Range(0, 48).Select(_ => { text.text = null; Engine.Frame(0.021f); return text.text; }).Where(t => t != null).ToList();
        Assert.Equal(new[] { "47", "47", "46", "46" }, Second());
        gd.SetGameSpeed(0.5f);
        Assert.Empty(Second());
    }

    [Fact]
    public void SpriteAnimator_LoopsOrStopsOnLastFrame()
    {
        Sprite[] i = { new Sprite(), new Sprite(), new Sprite() }, d = { new Sprite(), new Sprite(), new Sprite() };
        // At speed 35 the idle loop shows i1, i1, i0, i1 over four frames. Die then shows d1, d1
        // and stops on d2, which the image-based animator also ends on.
        var idle = new Sequence { name = "idle", frame = i, speed = 35, loop = true };
        var die = new Sequence { name = "die", frame = d, speed = 35 };
        var an = Make<SpriteAnimator>();
        (an.sequence, an.sprite_renderer, an.playOnStart) = (new[] { idle, die }, Make<SpriteRenderer>(), true);
        var ui = Make<SpriteAnimator>();
        (ui.sequence, ui.imageRenderer, ui.playOnStart) = (new[] { die }, Make<Image>(), true);
        var seen = new List<Sprite>();
        void Frames(int n) { for (; n > 0; n--) { Engine.Frame(); seen.Add(an.sprite_renderer.sprite); } }
        Frames(4);
        an.Play("die");
        Frames(5);
        Assert.Equal(new[] { i[1], i[1], i[0], i[1], d[1], d[1], d[2], d[2], d[2] }, seen);
        Assert.Same(d[2], ui.imageRenderer.sprite);
    }

    [Fact]
    public void StarFragments_GoneOnceLifePassed()
    {
        var s = Make<StarFragmentsScript>();
        // With a life of 0.5, the object is still alive at 0.4 s and destroyed by 0.6 s.
        s.life = 0.5f;
        Engine.Run(0.4f);
        Assert.True(s != null);
        Engine.Run(0.2f);
        Assert.True(s == null);
    }
}
