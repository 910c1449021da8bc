// The start: does the engine's part. Builds the scene in code, as Unity's scene file and inspector
// would hold it (art and sound are blank placeholders), and plays it from typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using DeathLoop;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using UnityEngine.Video;

namespace DeathLoop.Host
{
    public static class Game
    {
        /// <summary>
        /// Every SoundSetting made by Sounds holds one placeholder clip for each of these names, so
        /// any map can play any of them by name.
        /// </summary>
        static readonly string[] SoundNames = { "aloalo", "ghost_1", "ghost_2", "ghost_attack", "light_off", "switch", "school_bgm_yard_start", "alo", "banh", "trans" };

        /// <summary>
        /// The parent is set before localPosition, so x and y are relative to the parent, or world
        /// coordinates when parent is null. z is always 0, and active false gives an object that
        /// starts hidden.
        /// </summary>
        static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
        {
            var go = new GameObject(name);
            go.transform.parent = parent;
            go.transform.localPosition = new Vector3(x, y);
            go.SetActive(active);
            return go;
        }

        static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, bool active = true) where T : Component, new() =>
            Obj(name, parent, x, y, active).AddComponent<T>();

        /// <summary>
        /// The offset lifts the box by half its height, so its bottom edge sits on the object's
        /// origin: a 1 by 2 box on an object at y 0 spans y 0 to 2. A null tag leaves the object's
        /// tag as it is.
        /// </summary>
        static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = true, string tag = null)
        {
            var box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            box.offset = new Vector2(0, height / 2);
            box.isTrigger = trigger;
            go.tag = tag ?? go.tag;
            return box;
        }

        /// <summary>
        /// Placeholder assets carry only a name.
        /// </summary>
        static T Asset<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

        /// <summary>
        /// The text goes on its own child object; passing active false keeps it hidden, as with the
        /// switch's guideline.
        /// </summary>
        static TMP_Text Text(string name, Transform parent, string content = "", bool active = true)
        {
            var text = Add<TMP_Text>(name, parent, active: active);
            text.text = content;
            return text;
        }

        /// <summary>
        /// The label's text equals the button's name, so Click finds the button by either one.
        /// </summary>
        static Button Btn(string name, Transform parent, UnityEngine.Events.UnityAction onClick = null)
        {
            var button = Add<Button>(name, parent);
            Text(name + " Label", button.transform, name);
            if (onClick != null) button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>
        /// Each call makes a new setting. The gameplay music is named after the map with " bgm"
        /// appended, and the home music is a "home" clip every time.
        /// </summary>
        static SoundSetting Sounds(string map)
        {
            var setting = ScriptableObject.CreateInstance<SoundSetting>();
            setting.backgroundHome = Asset<AudioClip>("home");
            setting.backgroundGamePlay = Asset<AudioClip>(map + " bgm");
            setting.sounds = SoundNames.Select(n => new SoundElement { soundName = n, clip = Asset<AudioClip>(n) }).ToList();
            return setting;
        }

        /// <summary>
        /// Every map gets a solid ground 300 wide, centred at x -50, so it spans x -200 to 100 and
        /// y -2 to 0. The spawn point sits at the map's origin, on top of the ground, and the
        /// bounds run from (-20, -2) to (right, 16). The returned prefab is what
        /// GameManager.SpawnMap later instantiates.
        /// </summary>
        static T Map<T>(string name, float right, string skin) where T : Map, new()
        {
            var map = Add<T>(name);
            Box(Obj("Ground", map.transform, -50, -2), 300, 2, false);
            map.spawnPoint = Obj("SpawnPoint", map.transform).transform;
            map.downLeft = new Vector3(-20, -2);
            map.topRight = new Vector3(right, 16);
            map.title = name;
            map.soundSetting = Sounds(name);
            map.skinPlayer = skin;
            return Engine.Prefab(map);
        }

        /// <summary>
        /// The bully's trigger is 2 by 3, and its throw point is 2 units above its feet. Its one
        /// Spine child is the only entry in bullyAnims.
        /// </summary>
        static Bully MakeBully(string name, Transform parent, float x)
        {
            var bully = Add<Bully>(name, parent, x);
            Box(bully.gameObject, 2, 3);
            bully.bullyAnims = new[] { Add<SkeletonAnimation>(name + " Spine", bully.transform) };
            bully.pointThrow = Obj("ThrowPoint", bully.transform, 0, 2).transform;
            bully.startSpeed = 3;
            return bully;
        }

        /// <summary>
        /// A small 0.6 by 0.4 trigger standing on the ground at x.
        /// </summary>
        static TrapBanana Banana(Transform parent, float x)
        {
            var banana = Add<TrapBanana>("Banana", parent, x);
            Box(banana.gameObject, 0.6f, 0.4f);
            return banana;
        }

        /// <summary>Builds the whole scene with Random seeded, and awakens it.</summary>
        public static void Build(int seed = 1)
        {
            // Seeded before loading, so any Random use while the scene is built and awakened
            // repeats for the same seed.
            UnityEngine.Random.InitState(seed);
            Engine.LoadScene(BuildScene);
            Engine.Frame();
        }

        /// <summary>
        /// Builds every object in code and wires references by field; the maps are made as prefabs,
        /// not placed in the scene.
        /// </summary>
        static void BuildScene()
        {
            var cam = Add<Camera>("Main Camera", null, 0, 0);
            // z -10 keeps the camera in front of the scene, which lies at z 0; orthographicSize 9
            // shows 18 units from bottom to top.
            cam.transform.localPosition = new Vector3(0, 0, -10);
            cam.orthographicSize = 9;
            var follow = cam.gameObject.AddComponent<CameraFollow>();
            var gm = Add<GameManager>("GameManager");
            gm.cameraFollow = follow;
            gm.globalLight = Add<Light2D>("Global Light");
            // The scene's own floor spans x -150 to 150 and y -2 to 0, with the same top edge as
            // each map's ground.
            Box(Obj("Floor", null, 0, -2), 300, 2, false);

            var sound = Add<SoundManager>("SoundManager");
            sound.typingSource = Add<AudioSource>("typing", sound.transform);
            sound.typingSource.clip = Asset<AudioClip>("typing");
            sound.sfxSource = Add<AudioSource>("sfx", sound.transform);
            sound.backgroundSource = Add<AudioSource>("music", sound.transform);
            sound.setting = Sounds("Home");

            // The player comes before the dialogue, so the key that ends a line is not also a jump.
            var player = Add<Player>("Player");
            // Bullet's trigger stuns only colliders tagged Player.
            player.tag = "Player";
            player.body = player.gameObject.AddComponent<Rigidbody2D>();
            // A solid 1 by 2 box. Character's Awake records its size and offset to restore them
            // after crawling, so col must be set before Awake runs.
            player.col = Box(player.gameObject, 1, 2, false);
            player.anim = Add<SkeletonAnimation>("Player Spine", player.transform);
            (player.animIdle, player.animRun, player.animJump, player.animDash) = ("Idle", "Run", "Jump", "Dash");
            (player.animIdleCrawl, player.animCrawl, player.animStun, player.animDie) = ("Idle_Crawl", "Crawl", "Stun", "Die");
            // The spot light starts hidden.
            player.lightSpot = Obj("LightSpot", player.transform, active: false);
            // The weapon hangs under the Spine object, whose x scale Character.Move sets to 1 or
            // -1, so the hit box flips to whichever side the player faces.
            player.currentWeapon = Add<Weapon>("Weapon", player.anim.transform);
            // Centred 4 units ahead with a width of 8, the hit box covers 0 to 8 units in front of
            // the player.
            player.currentWeapon.hitBox = Box(Obj("HitBox", player.currentWeapon.transform, 4), 8, 2, true, "Weapon");
            // Off until Weapon.Attack turns it on for attackTime.
            player.currentWeapon.hitBox.enabled = false;
            var controller = player.gameObject.AddComponent<PlayerController>();
            controller.character = player;
            controller.movementConfig = ScriptableObject.CreateInstance<PlayerInputSetting>();
            // The typed press and hold commands must name these keys to move the player; for
            // example, "hold d 2" runs right for two seconds.
            controller.movementConfig.playerInput = new Keyboard { left = KeyCode.A, right = KeyCode.D, up = KeyCode.W, down = KeyCode.S, jump = KeyCode.Space, dash = KeyCode.LeftShift };
            gm.player = player;

            var talk = Add<ConversationManager>("ConversationManager");
            talk.chatboxes = new List<CVChatbox>();
            // ConversationManager picks a chatbox by matching a line's speaker field to targetId,
            // so every speaker in the dialogue file must be one of these four names.
            foreach (var speaker in new[] { "Player", "Mom", "Bully", "Friend" })
            {
                var box = Add<CVChatbox>("Chatbox " + speaker, talk.transform);
                box.targetId = speaker;
                // The container starts hidden and holds both the background image and the text.
                box.container = Obj("Chat " + speaker, box.transform, active: false);
                box.chatBox = box.container.AddComponent<Image>();
                box.txtContent = Text(speaker, box.container.transform);
                talk.chatboxes.Add(box);
            }

            var questions = Add<QuestionManager>("QuestionManager");
            questions.questionPanel = Obj("QuestionPanel", questions.transform, active: false);
            questions.txtQuestion = Text("Question", questions.questionPanel.transform);
            questions.gridSave = Obj("Answers", questions.questionPanel.transform).transform;
            var row = Add<AnswerUI>("Answer");
            row.button = row.gameObject.AddComponent<Button>();
            row.txtContent = row.gameObject.AddComponent<TMP_Text>();
            // The answer row is turned into the prefab for answer buttons.
            questions.answerPrefab = Engine.Prefab(row).gameObject;
            var question = ScriptableObject.CreateInstance<Question>();
            question.id = "Q1";
            question.questionContent = "Where does the player wake up?";
            question.answers = new[] { "In a dream", "At school", "On the moon" }.Select(a => new Answer { content = a }).ToArray();
            // The first answer, "In a dream", is the one counted as right; the command "ask Q1"
            // opens this question.
            question.answerTarget = question.answers[0];
            questions.questions = new[] { question };
            gm.questionManager = questions;

            var effects = Add<EffectManager>("EffectManager");
            // EffectManager.CreatedEffect finds these by name; any other name logs an error and
            // spawns nothing.
            effects.effects = new[] { "SwitchLight", "GhostOffLight1", "GhostOffLight2", "Sleep" }
                .Select(n => new EffectGame { name = n, effect = Engine.Prefab(Add<ParticleSystem>(n)) }).ToList();

            var video = Add<VideoManager>("VideoManager");
            video.screenVideo = Obj("VideoScreen", video.transform, active: false);
            video.videoMain = video.gameObject.AddComponent<VideoPlayer>();
            // Both clips are named placeholders, 3 seconds long.
            video.introClip = new VideoClip { name = "intro", length = 3 };
            video.outroClip = new VideoClip { name = "outro", length = 3 };
            gm.videoManager = video;

            var fade = Add<FadeScene>("FadeScene");
            fade.transitionImage = fade.gameObject.AddComponent<Image>();
            fade.transitionImage.material = Asset<Material>("Transition");
            gm.fadeScene = fade;

            var mask = Add<MaskCanvas>("MaskCanvas", active: false);
            // Two fragments sit low on the left and right, and two slots sit high near the centre,
            // paired by index.
            mask.frags = new[] { Obj("Fragment0", mask.transform, -6, -6), Obj("Fragment1", mask.transform, 6, -6) };
            mask.moves = new[] { Obj("Slot0", mask.transform, -1, 6).transform, Obj("Slot1", mask.transform, 1, 6).transform };
            gm.maskCanvas = mask;

            var home = Add<PanelHome>("PanelHome");
            // Play and Quit get no listener here.
            home.playBtn = Btn("Play", home.transform);
            home.quitBtn = Btn("Quit", home.transform);
            home.homeBGM = Asset<AudioClip>("home");
            gm.panelHome = home.gameObject;

            var pause = Add<PanelExitMenu>("PanelExitMenu");
            pause.panelMenu = Obj("PauseMenu", pause.transform, active: false);
            // The Menu button calls CheckStateMenu on the pause panel.
            Btn("Menu", pause.transform, pause.CheckStateMenu);

            var ghost = Add<Ghost>("Ghost");
            // The body is kinematic, so code moves the ghost, not gravity or collisions.
            ghost.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
            Box(ghost.gameObject, 2, 3);
            ghost.ghostAnim = Add<SkeletonAnimation>("Ghost Spine", ghost.transform);
            (ghost.minSpeed, ghost.maxSpeed) = (2, 9);
            // Kept as a prefab for GameManager to spawn.
            gm.ghostPrefab = Engine.Prefab(ghost);
            var bullet = Add<Bullet>("Bullet");
            Box(bullet.gameObject, 0.5f, 0.5f);
            gm.bulletPrefab = Engine.Prefab(bullet);

            // This is the play order: GameManager.SpawnMap instantiates maps[mapIndex], starting
            // at 0 with RealityRoom, and shows the home panel after SchoolRoom.
            gm.maps = new Map[] { RealityRoom(), DreamRoom(), HouseRoom(), SchoolRoom() };
        }

        static Map RealityRoom()
        {
            // The only map with an empty player skin name; its bounds reach 30 on the right.
            var room = Map<RealityRoom>("RealityRoom", 30, "");
            room.animPlayer = Add<SkeletonAnimation>("Player At Desk", room.transform, 3);
            room.pointVfx = Obj("PointVfx", room.transform, 3, 3).transform;
            return room;
        }

        static Map DreamRoom()
        {
            var room = Map<DreamRoom>("DreamRoom", 40, "Dream");
            // A 1 by 4 trigger at x 20 carrying TriggerDoor.
            Box(Obj("Door", room.transform, 20), 1, 4).gameObject.AddComponent<TriggerDoor>();
            return room;
        }

        static Map HouseRoom()
        {
            var room = Map<HouseRoom>("HouseRoom", 70, "Dream");
            // Left to right, the house holds the switch at x 6, the bulb at 10, the ghost trigger
            // at 18, the jump-scare trigger at 30, a banana at 40 and Mom at 55.
            var sw = Add<Switch>("Switch", room.transform, 6);
            Box(sw.gameObject, 2, 3);
            sw.switchOn = Obj("SwitchOn", sw.transform, active: false);
            sw.switchOff = Obj("SwitchOff", sw.transform);
            sw.lightSpot = Obj("SwitchLightSpot", sw.transform, active: false);
            sw.guidelineText = Text("Guideline", sw.transform, "Press E", false);
            sw.lightBulb = Add<LightBulb>("LightBulb", room.transform, 10);
            Box(sw.lightBulb.gameObject, 1, 6, true, "LightBulb");
            sw.lightBulb.lightOn = Obj("BulbLight", sw.lightBulb.transform);
            sw.lightBulb.lightSpot = new[] { Obj("BulbGlow", sw.lightBulb.transform) };

            var trigger = Add<TriggerGhost>("TriggerGhost", room.transform, 18);
            Box(trigger.gameObject, 1, 4);
            trigger.spawnPoint = Obj("GhostSpawn", room.transform, 0).transform;
            // The ghost spawns at the map origin and heads for x 6; lightWC sits at x 16, 3 units
            // up.
            trigger.ghostMove = Obj("GhostMove", room.transform, 6).transform;
            trigger.lightWC = Obj("WCLight", room.transform, 16, 3);

            // The jump-scare ghost flies at head height: crawling takes the player under it.
            var scare = Add<TriggerGhostJumpScare>("JumpScareTrigger", room.transform, 30);
            Box(scare.gameObject, 1, 4);
            scare.speed = 8;
            // The ghost starts hidden at x 42 and is sent toward x 20. Its 1 by 0.8 box spans y
            // 1.2 to 2.0, which meets a standing player's box (y 0 to 2) but not a crawling one (y
            // 0 to 1).
            scare.ghost = Obj("JumpScareGhost", room.transform, 42, 1.2f, false).transform;
            Box(scare.ghost.gameObject, 1, 0.8f).gameObject.AddComponent<GhostJumpScare>();
            scare.targetPoint = Obj("JumpScareTarget", room.transform, 20, 1.2f).transform;
            // The effect point is the same transform as the target point.
            scare.pointVfx = scare.targetPoint;

            Banana(room.transform, 40);
            var mom = Add<MomTrigger>("MomTrigger", room.transform, 55);
            Box(mom.gameObject, 1, 4);
            mom.playerStandPos = Obj("PlayerStandPos", room.transform, 58).transform;
            return room;
        }

        static Map SchoolRoom()
        {
            var room = Map<SchoolRoom>("SchoolRoom", 70, "School");
            // The bully starts at x -14, left of the spawn point, and bullyPos is at -10.
            room.bullyPos = Obj("BullyPos", room.transform, -10).transform;
            room.bullyScript = MakeBully("Bully", room.transform, -14);
            Banana(room.transform, 15);
            var yard = Add<SchoolTrigger>("SchoolTrigger", room.transform, 30);
            Box(yard.gameObject, 1, 4);
            // The chasing bully is the one that stops at bullyPoint1 in the yard.
            yard.bully1 = room.bullyScript;
            // The second bully at x 46 and friendMove at 40 lie inside the yard bounds of x 14 to
            // 50 set below; the friend starts outside them, at 62.
            yard.bully2 = MakeBully("Bully2", room.transform, 46);
            yard.bullyPoint1 = Obj("BullyPoint1", room.transform, 22).transform;
            yard.friend = Add<SkeletonAnimation>("Friend", room.transform, 62);
            yard.friendMove = Obj("FriendMove", room.transform, 40).transform;
            yard.warClip = Asset<AudioClip>("war");
            (yard.downLeft, yard.topRight) = (new Vector3(14, -2), new Vector3(50, 16));
            return room;
        }

        /// <summary>Runs one typed command; false once the game has quit.</summary>
        public static bool Run(string line)
        {
            // Splitting into at most two parts keeps everything after the first word as arg: "hold
            // d 1.5" gives the command "hold" and arg "d 1.5", which is split again below. A blank
            // line gives no words, so the command is null and nothing happens.
            var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = words.Length > 1 ? words[1] : "";
            switch (words.FirstOrDefault())
            {
                case "press":
                    // A press holds the key for zero seconds, so it is down for one frame.
                    Hold(Key(arg), 0);
                    break;
                case "hold":
                    var parts = arg.Split(' ');
                    // The seconds must follow the key name, as in "hold space 0.5".
                    Hold(Key(parts[0]), float.Parse(parts[1]));
                    break;
                case "wait":
                    Engine.Step(float.Parse(arg));
                    break;
                case "click":
                    Click(arg);
                    break;
                case "ask":
                    // The right and wrong callbacks only log, and a frame runs so the question
                    // panel shows at once.
                    GameManager.Instance.questionManager.StartQuestion(arg, () => Engine.Log("answer right"), () => Engine.Log("answer wrong"));
                    Engine.Frame();
                    break;
                case "status":
                    Status();
                    break;
                case null:
                    break;
                default:
                    Engine.Log("commands: press KEY, hold KEY SECONDS, wait SECONDS, click NAME, ask ID, status");
                    break;
            }
            return !Engine.QuitRequested;
        }

        /// <summary>
        /// Case is ignored, so "space" and "SPACE" both give KeyCode.Space; a name that is not a
        /// KeyCode throws.
        /// </summary>
        static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);

        /// <summary>
        /// The key goes down and a frame runs so the press is seen. Time then advances while the
        /// key stays held. Finally the key is released, and one more frame runs so the release is
        /// seen too.
        /// </summary>
        static void Hold(KeyCode key, float seconds)
        {
            Input.SetKey(key, true);
            Engine.Frame();
            Engine.Step(seconds);
            Input.SetKey(key, false);
            Engine.Frame();
        }

        static void Click(string name)
        {
            // Only buttons on active objects are searched, and the first one whose object name or
            // child label matches wins; buttons made by Btn match either way.
            var button = Engine.ActiveComponents<Button>().FirstOrDefault(b => b.name == name || b.GetComponentInChildren<TMP_Text>()?.text == name);
            if (button == null)
            {
                Engine.Log("no button " + name);
                return;
            }
            Engine.Log("click " + name);
            button.onClick.Invoke();
            Engine.Frame();
        }

        static void Status()
        {
            var gm = GameManager.Instance;
            var box = ConversationManager.Instance.chatboxes.FirstOrDefault(b => b.container.activeSelf);
            // The text is cut to maxVisibleCharacters, so a line still typing shows only its
            // visible part: 20 characters with 5 visible gives the first 5. Math.Min keeps the cut
            // inside the text when more characters are visible than exist. With no chatbox open,
            // the chat is empty.
            var chat = box ? box.txtContent.text.Substring(0, Math.Min(box.txtContent.text.Length, box.txtContent.maxVisibleCharacters)) : "";
            // With no current map (on the home screen or after the last map), the map reads
            // "home"; the anim part names the animation on track 0 and is blank when none plays.
            Engine.Log($"status map {(gm.currentMap ? gm.currentMap.title : "home")}, player {gm.player.transform.position}, " +
                $"anim {gm.player.anim.state.GetCurrent(0)?.Animation}, disableAction {gm.disableAction}, chat \"{chat}\"");
        }
    }
}
