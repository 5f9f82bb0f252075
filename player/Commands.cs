// The start's commands, one a line (see README.md): call, tap, use, add, set, join, wait and state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Turns one typed line into an action on the world. Only a CommandException is caught; its
    /// message is written out and the next line can still be read.
    /// </summary>
    public class Commands
    {
        /// <summary>
        /// Kept for every command: it looks objects up, runs frames and writes output.
        /// </summary>
        private readonly World world;

        public Commands(World world)
        {
            this.world = world;
        }

        public void Execute(string line)
        {
            // The command word and the unsplit rest. For example, "use key door" gives "use" and
            // "key door". Program passes only lines that hold text other than spaces, so words
            // always has a first entry.
            string[] words = Split(line, 2);
            string rest = words.Length > 1 ? words[1] : string.Empty;
            try
            {
                // call, tap and use run frames afterwards, until the game is idle or a scene
                // loads, so their effects and any text they start are written before the next
                // command. add, set and join only change objects and run no frames.
                switch (words[0])
                {
                    case "call":
                        Call(rest);
                        world.Run();
                        break;
                    case "tap":
                        Tap(rest);
                        world.Run();
                        break;
                    case "use":
                        Use(rest);
                        world.Run();
                        break;
                    case "add":
                        Add(rest);
                        break;
                    case "set":
                        Set(rest);
                        break;
                    case "join":
                        Join(rest);
                        break;
                    case "wait":
                        // wait runs the full number of game seconds and does not stop when idle,
                        // though a scene load still ends it early. The number is parsed with the
                        // invariant culture, so "1.5" works in any locale.
                        world.Run(float.Parse(rest, CultureInfo.InvariantCulture), false);
                        break;
                    case "state":
                        world.Write("Scene: " + SceneManager.GetActiveScene().name + "; Inventory: " + world.Bar());
                        break;
                    default:
                        throw new CommandException("Unknown command: " + words[0]);
                }
            }
            catch (CommandException e)
            {
                // Errors the user can fix end here as one written line.
                world.Write(e.Message);
            }
        }

        private void Call(string text)
        {
            // Bind chooses the target and the overload and converts the arguments; the returned
            // action only invokes.
            Bind(text)();
        }

        // TYPE.METHOD [ARG...]: a public method of a component of the scene or of the persistent
        // one; the last parameter takes the rest of the line, and the overload with fewer
        // parameters is tried first.
        private Action Bind(string text)
        {
            // words[0] is TYPE.METHOD; words[1], if given, is every argument still unsplit.
            string[] words = Split(text, 2);
            int dot = words[0].IndexOf('.');
            if (dot < 0)
                throw new CommandException("TYPE.METHOD [ARG...]");
            // TYPE is matched against a component's class name. Scene objects come before
            // persistent ones, so the first component of that class found wins.
            Component target = world.FindComponent(words[0].Substring(0, dot));
            if (target == null)
                throw new CommandException("No " + words[0].Substring(0, dot) + " in the scene");
            string name = words[0].Substring(dot + 1);
            string argText = words.Length > 1 ? words[1] : string.Empty;
            // Overloads are tried from fewest to most parameters, and the first whose arguments
            // all convert is used. For example, with Say(string) and Say(string, int), "hello
            // world" goes to Say(string) whole.
            foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == name).OrderBy(m => m.GetParameters().Length))
            {
                ParameterInfo[] parameters = method.GetParameters();
                // Split into at most one word per parameter, so the last parameter receives the
                // rest of the line with its spaces. For example, two parameters and "a b c" give
                // "a" and "b c".
                string[] args = parameters.Length == 0 ? new string[0] : Split(argText, parameters.Length);
                object[] values;
                if (!Convert(parameters, args, out values))
                    continue;
                // A closure, so join can keep it and invoke it each time an event fires; the
                // values were converted once, above.
                return () =>
                {
                    try
                    {
                        object result = method.Invoke(target, values);
                        // A method that returns IEnumerator is started as a coroutine on the
                        // target, so its steps happen as later frames run.
                        if (result is IEnumerator routine)
                            ((MonoBehaviour)target).StartCoroutine(routine);
                    }
                    catch (TargetInvocationException e)
                    {
                        // Exceptions thrown inside the game method are logged as their inner
                        // exception and not rethrown, so the command loop goes on.
                        UnityEngine.Debug.LogException(e.InnerException);
                    }
                };
            }
            // Reached both when no public method has that name and when no overload accepts the
            // arguments.
            throw new CommandException("No " + words[0] + " that takes \"" + argText + "\"");
        }

        private bool Convert(ParameterInfo[] parameters, string[] args, out object[] values)
        {
            // Allocated first, so the out parameter is assigned on every return path.
            values = new object[parameters.Length];
            if (args.Length > parameters.Length)
                return false;
            for (int i = 0; i < parameters.Length; i++)
            {
                // Missing trailing arguments take the parameter's default, or the overload is
                // rejected. For example, Open(int a, bool b = false) with "3" gets 3 and false.
                if (i >= args.Length)
                {
                    if (!parameters[i].HasDefaultValue)
                        return false;
                    values[i] = parameters[i].DefaultValue;
                    continue;
                }
                values[i] = Convert(args[i], parameters[i].ParameterType);
                // Null means the word did not fit the parameter's type, so this overload is
                // skipped and the next one is tried.
                if (values[i] == null)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// One word becomes a value of the parameter type, or null when it cannot.
        /// </summary>
        private object Convert(string arg, Type type)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            int i;
            float f;
            bool b;
            if (type == typeof(string))
                return arg;
            // Numbers use the invariant culture. bool.TryParse accepts "true" and "false" in any
            // letter case.
            if (type == typeof(int))
                return int.TryParse(arg, NumberStyles.Integer, inv, out i) ? (object)i : null;
            if (type == typeof(float))
                return float.TryParse(arg, NumberStyles.Float, inv, out f) ? (object)f : null;
            if (type == typeof(bool))
                return bool.TryParse(arg, out b) ? (object)b : null;
            // GameObject and component parameters take an object name, looked up with the scene
            // first. A component comes from that object by GetComponent, and is null if the object
            // has none.
            if (type == typeof(GameObject))
                return world.Find(arg);
            if (typeof(Component).IsAssignableFrom(type) && world.Find(arg) != null)
                return world.Find(arg).GetComponent(type);
            // Such as dialogItem, made from its JSON.
            if (type.GetConstructor(new[] { typeof(string) }) != null)
                return Activator.CreateInstance(type, arg);
            // Null here, as for a failed parse, rejects the overload. Arguments are split at
            // whitespace, so a value built from its string constructor can contain spaces only as
            // the last parameter.
            return null;
        }

        // NAME: a button is clicked, an inventory item shows its description, a scene object is
        // tapped through mouseInteracion, a part that its parent handles (a board cell) goes to
        // that handler; an object that is not shown is refused; with no such object, the GUI button
        // labelled NAME is pressed.
        private void Tap(string name)
        {
            // Only active objects match, so an active object elsewhere with the same name is
            // preferred over an inactive one.
            GameObject obj = world.Objects().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
            // The name exists but none with it is active: this is reported, not passed on to the
            // GUI button fallback.
            if (obj == null && world.Find(name) != null)
                throw new CommandException(name + " is not shown");
            if (obj == null)
            {
                GUI.Press(name);
                return;
            }
            // Checks run in order: Button, inventory item, 2D collider, then a handler in a
            // parent. The first match wins, so an object with both a Button and a collider acts as
            // a button.
            Button button = obj.GetComponent<Button>();
            if (button != null)
            {
                button.onClick.Invoke();
                return;
            }
            DragAndDropItem item = obj.GetComponent<DragAndDropItem>();
            if (item != null)
            {
                // The click event is positioned at the item itself.
                item.OnPointerClick(new PointerEventData { position = obj.transform.position });
                return;
            }
            if (obj.GetComponent<Collider2D>() != null)
            {
                // The tap goes through the input path at the object's position.
                Input.Tap(obj.transform.position);
                return;
            }
            // For each component of the object, ancestors are searched nearest first. The search
            // looks for a MonoBehaviour with a public instance method taking exactly one parameter
            // of that component's type. The first such method is invoked with the component, for
            // example a cell under the board that handles it.
            foreach (Component part in obj.GetComponents<Component>())
            {
                for (Transform t = obj.transform.parent; t != null; t = t.parent)
                {
                    foreach (Component handler in t.gameObject.GetComponents<MonoBehaviour>())
                    {
                        MethodInfo method = handler.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                            .FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == part.GetType());
                        if (method != null)
                        {
                            method.Invoke(handler, new object[] { part });
                            return;
                        }
                    }
                }
            }
            // No button, item, collider or parent handler fitted.
            throw new CommandException(name + " cannot be tapped");
        }

        // ITEM NAME: the inventory item is dragged onto the scene object and let go there.
        private void Use(string text)
        {
            string[] words = Split(text, 2);
            // The item must be active and carry DragAndDropItem, as the inventory bar's items do.
            GameObject itemObject = world.Objects().FirstOrDefault(o => o.name == words[0] && o.activeInHierarchy && o.GetComponent<DragAndDropItem>() != null);
            if (itemObject == null)
                throw new CommandException("No " + words[0] + " in the inventory bar");
            // The target is looked up by name whether it is active or not.
            GameObject target = words.Length > 1 ? world.Find(words[1]) : null;
            if (target == null)
                throw new CommandException("use ITEM NAME: no object to use it on");
            DragAndDropItem item = itemObject.GetComponent<DragAndDropItem>();
            // One event object is used for all three calls, positioned at the target, so the drop
            // lands there.
            PointerEventData data = new PointerEventData { position = target.transform.position };
            // Begin, drag and end are called in the order a real drag produces them. What the drop
            // does is left to the item's handlers.
            item.OnBeginDrag(data);
            item.OnDrag(data);
            item.OnEndDrag(data);
        }

        // NAME TYPE [N]: a TYPE on NAME (made if missing), or N children of NAME with a TYPE each,
        // which also fill a list or array field called NAME of the scene.
        private void Add(string text)
        {
            // Up to three words: NAME, TYPE and an optional count N.
            string[] words = Split(text, 3);
            // Only GameObject or component types are found, with the game's own types before
            // Unity's.
            Type type = words.Length > 1 ? World.FindType(words[1]) : null;
            if (type == null)
                throw new CommandException("add NAME TYPE [N]: no such TYPE");
            // An existing object of that name is reused; otherwise a new one is placed under the
            // scene root.
            GameObject obj = world.Find(words[0]) ?? world.Place(world.SceneRoot, words[0], null);
            if (words.Length < 3)
            {
                // Without N, the component is attached and its empty public fields filled. Depth 0
                // also fills the fields of the components made for them. TYPE GameObject only
                // makes sure the object exists.
                if (type != typeof(GameObject))
                    world.FillFields(Attach(obj, type), 0);
                return;
            }
            List<UnityEngine.Object> made = new List<UnityEngine.Object>();
            // Children are named NAME0, NAME1 and so on. For example, "add board Cell 3" puts
            // board0 to board2 under board.
            for (int i = 0; i < int.Parse(words[2], CultureInfo.InvariantCulture); i++)
            {
                // Place has already added TYPE, and a collider for an InteractionItemBase.
                GameObject child = world.Place(obj, words[0] + i, type == typeof(GameObject) ? null : type);
                // Before what the fields put there: a board takes its first children as its cells.
                child.transform.SetSiblingIndex(i);
                if (type == typeof(GameObject))
                {
                    made.Add(child);
                    continue;
                }
                Component c = child.GetComponent(type);
                world.FillFields(c, 0);
                made.Add(c);
            }
            // In every MonoBehaviour of the scene and the persistent objects, a public field named
            // NAME gets a new array or list holding exactly the objects just made. This replaces
            // its old value, but only where the element type accepts TYPE.
            foreach (GameObject o in world.Objects())
            {
                foreach (Component c in o.GetComponents<MonoBehaviour>())
                {
                    FieldInfo field = c.GetType().GetField(words[0]);
                    if (field == null)
                        continue;
                    // The element type is the array's, or else the first generic argument. A field
                    // that is neither has none and is skipped.
                    Type element = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType.GetGenericArguments().FirstOrDefault();
                    if (element == null || !element.IsAssignableFrom(type))
                        continue;
                    // A list is made by the field type's parameterless constructor and filled in
                    // order.
                    IList list = field.FieldType.IsArray ? Array.CreateInstance(element, made.Count) : (IList)Activator.CreateInstance(field.FieldType);
                    for (int i = 0; i < made.Count; i++)
                    {
                        if (field.FieldType.IsArray)
                            list[i] = made[i];
                        else
                            list.Add(made[i]);
                    }
                    field.SetValue(c, list);
                }
            }
        }

        /// <summary>
        /// Like Place, gives an InteractionItemBase a 2D collider, but only if the object has none
        /// yet.
        /// </summary>
        private static Component Attach(GameObject obj, Type type)
        {
            Component c = obj.AddComponent(type);
            if (typeof(InteractionItemBase).IsAssignableFrom(type) && obj.GetComponent<Collider2D>() == null)
                obj.AddComponent<Collider2D>();
            return c;
        }

        // NAME[.FIELD] JSON: the Inspector. NAME is an object (all its components) or a component
        // type; with FIELD, the JSON is that field's value.
        private void Set(string text)
        {
            string[] words = Split(text, 2);
            if (words.Length < 2)
                throw new CommandException("set NAME[.FIELD] JSON");
            string name = words[0];
            string field = null;
            int dot = name.IndexOf('.');
            // dot > 0, so a name that starts with a dot is taken whole, with no FIELD.
            if (dot > 0)
            {
                field = name.Substring(dot + 1);
                name = name.Substring(0, dot);
            }
            GameObject obj = world.Find(name);
            // An object name wins over a component type name. An object yields all its components
            // except Transform; a type name yields only the first component of that class.
            IEnumerable<Component> targets = obj != null
                ? obj.GetComponents<Component>().Where(c => !(c is Transform))
                : new[] { world.FindComponent(name) }.Where(c => c != null);
            if (field != null)
                targets = targets.Where(c => c.GetType().GetField(field) != null);
            // For example, "set door.locked true" becomes {"locked":true}. FromJsonOverwrite
            // leaves fields absent from the JSON as they were.
            string json = field == null ? words[1] : "{\"" + field + "\":" + words[1] + "}";
            int count = 0;
            foreach (Component c in targets.ToList())
            {
                JsonUtility.FromJsonOverwrite(json, c);
                count++;
            }
            // Nothing matched the name, or no match had that field.
            if (count == 0)
                throw new CommandException("Nothing named " + words[0] + " to set");
        }

        // NAME.EVENT TYPE.METHOD [ARG...]: a call wired in the Inspector. When the UnityEvent EVENT
        // of the object NAME's component, or of the component TYPE NAME, fires, the method is
        // called with the arguments given here, as call gives them.
        private void Join(string text)
        {
            string[] words = Split(text, 2);
            int dot = words[0].IndexOf('.');
            if (dot < 0 || words.Length < 2)
                throw new CommandException("join NAME.EVENT TYPE.METHOD [ARG...]");
            string name = words[0].Substring(0, dot);
            string field = words[0].Substring(dot + 1);
            GameObject obj = world.Find(name);
            // All components of the object, or the first component of type NAME.
            IEnumerable<Component> sources = obj != null ? obj.GetComponents<Component>() : new[] { world.FindComponent(name) }.Where(c => c != null);
            // Only public fields named EVENT that hold a parameterless UnityEvent are kept. A
            // missing field gives null, which OfType drops.
            UnityEvent[] events = sources.Select(c => c.GetType().GetField(field)?.GetValue(c)).OfType<UnityEvent>().ToArray();
            if (events.Length == 0)
                throw new CommandException("No event " + words[0]);
            // Bound once here, so the target and the converted arguments are fixed now, and a bad
            // call is reported at join time.
            Action call = Bind(words[1]);
            foreach (UnityEvent e in events)
                e.AddListener(() => call());
        }

        /// <summary>
        /// Splits at runs of whitespace into at most count pieces, the last holding the remainder.
        /// For example, Split(" a  b c ", 2) gives "a" and "b c"; the extra Trim keeps the
        /// remainder from starting with a space.
        /// </summary>
        private static string[] Split(string text, int count)
        {
            return text.Trim().Split((char[])null, count, StringSplitOptions.RemoveEmptyEntries).Select(w => w.Trim()).ToArray();
        }

        /// <summary>
        /// The one exception type that Execute turns into written output.
        /// </summary>
        private class CommandException : Exception
        {
            public CommandException(string message) : base(message)
            {
            }
        }
    }
}
