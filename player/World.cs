// What Unity's scene files and player loop do for the game: the persistent scene built in code,
// each loaded scene built from its controller's fields, frames run, and what a player would see
// written out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

namespace Player
{
    /// <summary>
    /// Builds the persistent objects, gives each loaded scene its controller and fields, runs
    /// frames, and writes what changed on screen.
    /// </summary>
    public class World
    {
        /// <summary>
        /// The most game time one Run() covers; Run turns it into frames with Engine.FrameTime.
        /// </summary>
        public const float MaxRunSeconds = 10f;
        /// <summary>
        /// The choice list's buttons; watch reports those that are active.
        /// </summary>
        private const int ChoiceButtons = 4;
        // The most items that an episode's code lets the bar hold at once (ep3's path).
        private const int InventoryCells = 14;

        // Scenes whose controller is not named after them.
        private static readonly Dictionary<string, string> controllerNames = new Dictionary<string, string>
        {
            { "boot", "BootLoaderSC" },
            { "tutsc1", "tut_1controller" },
            { "tutsc2", "tut2SceneControl" },
            { "ep1sc5_final", "ep1sc5FINAL_Controller" },
            { "ep2sc_final", "e2scfinalEpilog" },
        };

        private readonly TextWriter output;
        /// <summary>
        /// The last text line, choices and inventory written; watch and lineShown write only when
        /// these change.
        /// </summary>
        private string lastLine = string.Empty;
        private string lastChoices = string.Empty;
        private string lastBar = string.Empty;
        /// <summary>
        /// Set once the text box has been closed or its view completed, so the same line can be
        /// written again the next time it is shown.
        /// </summary>
        private bool lineDismissed;

        /// <summary>
        /// The root of the persistent objects; Objects() lists its descendants after the scene's.
        /// </summary>
        public readonly GameObject Persistent;
        public readonly MYGameManager Manager;
        public readonly TextManager Text;
        public readonly TextBoxManager TextBox;
        public readonly dialogueManager Choices;
        public readonly InventarManager Inventory;
        public readonly AudioManager Audio;
        /// <summary>
        /// Made anew on each scene load.
        /// </summary>
        public GameObject SceneRoot { get; private set; }
        public MonoBehaviour Controller { get; private set; }

        public World(TextWriter output)
        {
            this.output = output;
            // Clears the engine before the world is built.
            Engine.Reset();
            // The game's build: its store ids are Google Play's.
            Application.platform = RuntimePlatform.Android;
            // Before the game manager's own handler, so that the scene exists when it restores it.
            SceneManager.sceneLoaded += sceneLoaded;

            Persistent = new GameObject("GameManager");
            // Kept inactive while children and references are set up. It is activated only after
            // every field below is assigned.
            Persistent.SetActive(false);
            Manager = Persistent.AddComponent<MYGameManager>();
            Persistent.AddComponent<mouseInteracion>();

            GameObject camera = Child(Persistent, "Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.AddComponent<CameraScaler>();
            camera.AddComponent<CameraMover>();
            camera.AddComponent<FPSDisplay>();

            TextBox = Child(Persistent, "TextBox").AddComponent<TextBoxManager>();
            TextBox.textbox = Child(TextBox.gameObject, "textbox");
            TextBox.m_TextComponent = Child(TextBox.textbox, "text").AddComponent<TMP_Text>();
            TextBox.theText = Child(TextBox.textbox, "theText").AddComponent<Text>();
            TextBox.centeredTextparent = Child(TextBox.gameObject, "caption");
            TextBox.centeredTextparent.AddComponent<CanvasGroup>();
            TextBox.centeredText = Child(TextBox.centeredTextparent, "captionText").AddComponent<Text>();
            Button next = Child(TextBox.textbox, "next").AddComponent<Button>();
            // Tapping "next" calls the text box's nextButtonTaped.
            next.onClick.AddListener(TextBox.nextButtonTaped);

            Choices = Child(Persistent, "Dialogue").AddComponent<dialogueManager>();
            Choices.textboxManager = TextBox;
            Choices.dialoguiePanel = Child(Choices.gameObject, "panel");
            Choices.line = Child(Choices.gameObject, "line");
            Choices.dialogListParent = Child(Choices.dialoguiePanel, "list").transform;
            for (int i = 0; i < ChoiceButtons; i++)
            {
                // Each button's first child is its "title" Text, which watch reads through
                // GetChild(0).
                GameObject button = Child(Choices.dialogListParent.gameObject, "choice" + i);
                Child(button, "title").AddComponent<Text>();
                button.AddComponent<Button>();
            }

            Text = Child(Persistent, "Text").AddComponent<TextManager>();
            Text.dialogInterfaceManager = Choices;
            Text.textInterfaceManager = TextBox;
            Text.NameUser = Child(TextBox.textbox, "name").AddComponent<Text>();
            Text.avatarRamka = Child(TextBox.textbox, "frame").AddComponent<Image>();
            Text.avatarUser = Child(TextBox.textbox, "avatar").AddComponent<Image>();

            Inventory = Child(Persistent, "Inventory").AddComponent<InventarManager>();
            Inventory.gameObject.AddComponent<Pooler>();
            Inventory.counterText = Child(Inventory.gameObject, "counter").AddComponent<Text>();
            Inventory.InventarPanel = Child(Inventory.gameObject, "panel");
            for (int i = 0; i < InventoryCells; i++)
            {
                Child(Inventory.InventarPanel, "cell" + i).AddComponent<DragAndDropCell>();
            }

            Audio = Child(Persistent, "Audio").AddComponent<AudioManager>();
            Audio.mixer = new AudioMixer();
            Audio.episodeSource = Audio.gameObject.AddComponent<AudioSource>();
            Audio.pickUp = Audio.gameObject.AddComponent<AudioSource>();
            Audio.pickUp.clip = Resources.Load<AudioClip>("Audio/PickUp");
            Audio.observeSound = Audio.gameObject.AddComponent<AudioSource>();
            Audio.observeSound.clip = Resources.Load<AudioClip>("Audio/Observe");
            for (int i = 0; i < 3; i++)
            {
                Child(Audio.gameObject, "fx" + i).AddComponent<AudioSource>();
            }

            // The hero's remarks: trees 0 to 3, then the panic remarks.
            GameObject replicas = Child(Persistent, "Replicas");
            // Seven trees in order: indices 0 to 3 are the remarks and 4 to 6 the panic remarks,
            // since Dialogues names trees by index.
            Dialogues remarks = replicas.AddComponent<Dialogues>();
            List<string> trees = new List<string>();
            for (int i = 0; i < 4; i++)
                trees.Add(Remark("hero_replica_" + i));
            for (int i = 0; i < 3; i++)
                trees.Add(Remark("hero_panic_" + i));
            // Builds {"trees":[...]} and overwrites the component's list in one call.
            JsonUtility.FromJsonOverwrite("{\"trees\":[" + string.Join(",", trees) + "]}", remarks);
            Manager.replicas = replicas.AddComponent<Replicas>();

            // As the scene file has them: the panels hidden until used.
            Choices.dialoguiePanel.SetActive(false);
            Choices.line.SetActive(false);
            TextBox.centeredTextparent.SetActive(false);
            Inventory.counterText.gameObject.SetActive(false);

            Manager.textManager = Text;
            Manager.inventory = Inventory;
            Manager.audioManager = Audio;

            // lineShown writes each line once its text has finished scrolling.
            TextBox.TextScrollCompleted.AddListener(lineShown);
            TextBox.TextBoxViewCompleted.AddListener(() => lineDismissed = true);
            Persistent.SetActive(true);

            // Loading boot runs sceneLoaded, which builds its root and controller; one engine step
            // then follows.
            SceneManager.LoadScene("boot");
            Engine.Step();
        }

        private static string Remark(string key)
        {
            // For example, Remark("hero_panic_0") gives
            // {"lines":[{"text":"hero_panic_0","user":"0"}]}: one line whose text is the key, with
            // user "0".
            return "{\"lines\":[{\"text\":\"" + key + "\",\"user\":\"0\"}]}";
        }

        public void Write(string line)
        {
            output.WriteLine(line);
        }

        // Runs frames until no coroutine is pending (at most MaxRunSeconds of game time) or a scene
        // has loaded; true when one has.
        public bool Run()
        {
            return Run(MaxRunSeconds, true);
        }

        public bool Run(float seconds, bool untilIdle)
        {
            // Rounded up. For example, a frame time of 0.1 makes 0.25 s three frames.
            int frames = (int)Math.Ceiling(seconds / Engine.FrameTime);
            for (int i = 0; i < frames; i++)
            {
                // After a step that loads a scene, Run returns true at once. With untilIdle, it
                // breaks once no coroutine is pending and no load is queued, checked only from i =
                // 2 on.
                bool loaded = Engine.Step();
                // Runs after every frame, so changes are written in the order they happen.
                watch();
                if (loaded)
                    return true;
                // Two frames at least: a tap is seen in the next one, and a freed screen one later.
                if (untilIdle && i >= 2 && Engine.PendingCoroutines == 0 && !Engine.SceneLoadPending)
                    break;
            }
            // Every frame ran, or the game went idle, with no scene loaded.
            return false;
        }

        // Every object of the loaded scene and of the persistent one, the scene's first.
        public IEnumerable<GameObject> Objects()
        {
            IEnumerable<GameObject> all = Engine.AllObjects();
            // Scene objects come first, so Find and FindComponent prefer them over persistent ones
            // with the same name.
            return all.Where(o => !IsPersistent(o)).Concat(all.Where(IsPersistent));
        }

        private bool IsPersistent(GameObject o)
        {
            Transform t = o.transform;
            // Climbs to the root; an object is persistent when that root is Persistent.
            while (t.parent != null)
                t = t.parent;
            return t.gameObject == Persistent;
        }

        public GameObject Find(string name)
        {
            // Matches by exact name, active or not, scene first.
            return Objects().FirstOrDefault(o => o.name == name);
        }

        public Component FindComponent(string typeName)
        {
            foreach (GameObject o in Objects())
            {
                foreach (Component c in o.GetComponents<Component>())
                {
                    // Compares the class name alone, without namespace; the first component found
                    // wins.
                    if (c.GetType().Name == typeName)
                        return c;
                }
            }
            return null;
        }

        public static Type FindType(string name)
        {
            // The game's assembly is searched first, so its type wins over a Unity type with the
            // same name.
            foreach (Assembly assembly in new[] { typeof(MYGameManager).Assembly, typeof(GameObject).Assembly })
            {
                // GameObject is accepted, so add can create bare objects.
                Type found = assembly.GetTypes().FirstOrDefault(t => t.Name == name && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)));
                if (found != null)
                    return found;
            }
            return null;
        }

        private static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            // false keeps the child's local position rather than its world position.
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        // The scene's objects, as its scene file would hold them: the controller and, on children
        // named after them, its fields.
        private void sceneLoaded(Scene scene, LoadSceneMode mode)
        {
            // Reset for each load; the new root holds only what this scene's controller needs.
            Controller = null;
            SceneRoot = new GameObject(scene.name);
            string typeName;
            // By default the controller is named after the scene with "_controller" appended, for
            // example "room" gives "room_controller". It is matched ignoring case and must be a
            // MonoBehaviour.
            if (!controllerNames.TryGetValue(scene.name, out typeName))
                typeName = scene.name + "_controller";
            Type type = typeof(MYGameManager).Assembly.GetTypes()
                .FirstOrDefault(t => string.Equals(t.Name, typeName, StringComparison.OrdinalIgnoreCase) && typeof(MonoBehaviour).IsAssignableFrom(t));
            if (type != null)
            {
                // The root stays inactive until the controller's fields are filled, then is
                // activated.
                SceneRoot.SetActive(false);
                Controller = (MonoBehaviour)SceneRoot.AddComponent(type);
                FillFields(Controller, 0);
                SceneRoot.SetActive(true);
            }
            Write("Scene: " + scene.name + (type != null ? " (" + type.Name + ")" : " (no controller)"));
        }

        // Null object fields get new objects of their types on children named after the fields; the
        // scene's camera is the persistent one.
        public void FillFields(Component component, int depth)
        {
            // Public instance fields only.
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type type = field.FieldType;
                object value = field.GetValue(field.IsStatic ? null : component);
                // Skips fields that already hold a live Unity object, using its bool conversion,
                // and fields marked HideInInspector.
                if (value is UnityEngine.Object existing && existing || field.IsDefined(typeof(HideInInspector), false))
                    continue;
                if (type == typeof(CameraMover))
                {
                    // Gets the mover on the camera found by the MainCamera tag set in the
                    // constructor, not a new one.
                    field.SetValue(component, Camera.main.GetComponent<CameraMover>());
                }
                else if (type == typeof(GameObject))
                {
                    field.SetValue(component, Place(component.gameObject, field.Name, null));
                }
                else if (type.IsSubclassOf(typeof(Component)) && !type.IsAbstract)
                {
                    Component made = Place(component.gameObject, field.Name, type).GetComponent(type);
                    field.SetValue(component, made);
                    if (depth < 1)
                        FillFields(made, depth + 1);
                }
            }
        }

        // A new child at its own place; with an InteractionItemBase it gets a collider to be tapped.
        public GameObject Place(GameObject parent, string name, Type type)
        {
            GameObject made = Child(parent, name);
            // x is twice the count of all objects, the new one included. Each placed object
            // therefore gets a larger x than any placed before, for example 80 when 40 exist.
            made.transform.position = new Vector3(2f * Engine.AllObjects().Count(), 0f, 0f);
            if (type != null)
            {
                made.AddComponent(type);
                if (typeof(InteractionItemBase).IsAssignableFrom(type))
                    made.AddComponent<Collider2D>();
            }
            return made;
        }

        private void lineShown()
        {
            string[] lines = TextBox.textlines;
            if (lines.Length == 0)
                return;
            // CurrentLine is clamped into range. For example, -1 gives 0, and 7 with five lines
            // gives 4.
            string line = lines[Math.Min(Math.Max(TextBox.CurrentLine, 0), lines.Length - 1)];
            string shown;
            // Prefixes in order: the custom text object's name, "[caption]" when the caption shows
            // this text, else the speaker's name if shown.
            if (Text.customText != null)
                shown = "[" + Text.customText.name + "] " + line;
            else if (TextBox.centeredTextparent.activeSelf && TextBox.centeredText.text == line)
                shown = "[caption] " + line;
            else
                shown = (Text.NameUser.gameObject.activeSelf && Text.NameUser.text.Length > 0 ? Text.NameUser.text + ": " : string.Empty) + line;
            // The same line is not written twice unless the box was dismissed in between.
            if (shown == lastLine && !lineDismissed)
                return;
            lastLine = shown;
            lineDismissed = false;
            Write(shown);
        }

        private void watch()
        {
            // A hidden text box counts as dismissed.
            if (!TextBox.textbox.activeSelf)
                lineDismissed = true;
            List<string> offered = new List<string>();
            if (Choices.dialoguiePanel.activeSelf)
            {
                // Active buttons are listed by name and title, for example "[choice0] Yes
                // [choice1] No".
                foreach (Transform button in Choices.dialogListParent)
                {
                    if (button.gameObject.activeSelf)
                        offered.Add("[" + button.name + "] " + button.GetChild(0).GetComponent<Text>().text);
                }
            }
            string choices = string.Join("  ", offered);
            // Written only when changed and not empty. lastChoices is still updated when empty, so
            // the same set reappearing is written again.
            if (choices != lastChoices && choices.Length > 0)
                Write("Choices: " + choices);
            lastChoices = choices;
            string bar = Bar();
            if (bar != lastBar)
                Write("Inventory: " + bar);
            lastBar = bar;
        }

        public string Bar()
        {
            // "(empty)" when the manager holds no item names.
            return Inventory.itemNames.Count > 0 ? string.Join(", ", Inventory.itemNames) : "(empty)";
        }
    }
}
