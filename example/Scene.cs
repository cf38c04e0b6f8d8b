using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.UIScripts;
using ddNet.Logic.PXW.AI;
using ddNet.Logic.PXW.Model;
using UnityEngine;

/// <summary>
/// Builds the game's scene as Unity loads one: an object per manager, each empty serialized reference filled with a
/// blank object named after the field (prefabs kept aside under the inactive "Prefabs"), then all awoken at once.
/// </summary>
public static class Scene
{
    /// <summary>Scene objects besides the singleton managers found by reflection.</summary>
    private static readonly Type[] Extras =
    {
        typeof(GameHolder<PXWGame, PXWPlayer, PXWStatistics>),
        typeof(Assets.Scripts.AIBehaveRuntime.AIHolder<IAIObject<IpxwAI>, IpxwAI>),
        typeof(PXWIntroManager),
    };

    /// <summary>Sizes of serialized arrays ("Class.field"); others get 2 entries.</summary>
    private static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
    {
        { "CenterTimelineManager.timelineSpots", 54 }, { "CenterTimelineManager.PieceSpaces", 5 },
        { "CenterTimelineManager.buttons", 9 }, { "PuzzleCircleManager.PiecePrefabs", 33 },
        { "PuzzleCircleManager.Spots", 34 }, { "NextPiecesManager.miniPiecePoses", 3 },
        { "Circleplacer.AdditionalRotations", 0 }, { "Circleplacer.CounterClockRotations", 0 },
    };

    /// <summary>What placeholders of a field carry: "Component", "Child:Component" (Child: for none), or
    /// "field=value" set on the component named before it.</summary>
    private static readonly Dictionary<string, string[]> Parts = new Dictionary<string, string[]>
    {
        { "ButtonMover.ButtonPrefab", new[] { "Coin:Text" } },
        { "CircleSpot.pieceSpotEffectPrefab", new[] { "Effect:" } },
        { "PuzzleCircleManager.Circle", new[] { "Circleplacer", "vertical=False", "numPoints=34", "radiusX=20", "radiusY=20",
            "RotationMultiplicator=0.001", "Dampening=0.9" } },
        { "PuzzleCircleManager.PiecePrefabs", new[] { "Mesh:MeshFilter", "PieceHandler", "BoxCollider", "PuzzlePieceDragHandler" } },
        { "PuzzleCircleManager.LeatherPiecePrefab", new[] { "Mesh:MeshFilter", "PieceHandler", "BoxCollider", "PuzzlePieceDragHandler" } },
        { "PieceHandler.buttons", new[] { "Animator" } },
        { "CenterTimelineManager.buttons", new[] { "Animator" } },
        { "CenterTimelineManager.Piece7X7", new[] { "InOutToggler" } },
        { "GameChatManager.ChatButton", new[] { "Animator" } },
        { "HUDPlayer.Minimap", new[] { "Pieces:" } },
        { "PXWRunningGame.MinimapOne", new[] { "Pieces:" } }, { "PXWRunningGame.MinimapTwo", new[] { "Pieces:" } },
        { "MainGameScreenManager.PlaceEffect", new[] { "PlaygroundParticlesC" } },
        { "NewGameManager.MenuPlayerPrefab", new[] { "MenuPlayer", "PlayerDragHandler", "DragTriggerDir=Horizontal", "Button" } },
        { "OnlinePlayManagerBase.RunningGamePrefab", new[] { "PXWRunningGame" } },
        { "MenuScreenManagerBase.CustomGameNotificationPrefab", new[] { "PXWGameInviteNotification" } },
        { "MenuScreenManagerBase.EndGameNotificationPrefab", new[] { "PXWGameEndGameNotification" } },
        { "ProfileManagerBase.ReplayPrefab", new[] { "PXWReplay" } },
        { "RankingManager.EntryPrefab", new[] { "Text" } },
        { "AdvanceInteractionManager.tokenDragHandler", new[] { "Player2DTokenDragHandler", "DragTriggerDir=Horizontal", "CanvasGroup" } },
        { "PlayerBoardManager.PlaceButton", new[] { "ManipulationButton", "buttonType=Place" } },
        { "PlayerBoardManager.manipulationButtons", new[] { "Left:ManipulationButton", "buttonType=Left",
            "Flip:ManipulationButton", "buttonType=Flip", "Right:ManipulationButton", "buttonType=Right" } },
    };

    private static GameObject prefabs;
    private static readonly List<Component> managers = new List<Component>();

    /// <summary>
    /// Empties the engine's scene and builds the game's: serverFile (may be null) holds the game-server stand-in's
    /// replies, dataFolder the saved files and PlayerPrefs. Runs the first frame.
    /// </summary>
    public static void Build(string serverFile, string dataFolder)
    {
        Host.Reset();
        Directory.CreateDirectory(dataFolder);
        UnifiedIO.Storage.DataFolder = dataFolder;
        PlayerPrefs.Use(Path.Combine(dataFolder, "PlayerPrefs.json"));
        GameServer.Load(serverFile == null ? "{}" : File.ReadAllText(serverFile));
        managers.Clear();

        GameObject scene = new GameObject("Scene");
        scene.SetActive(false);
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        Blank(scene, "Main Camera").AddComponent<Camera>();
        List<Type> types = typeof(PXWMainMenu).Assembly.GetTypes()
            .Where(t => !t.IsAbstract && !t.IsGenericType && IsSingleton(t.BaseType)).ToList();
        types.RemoveAll(t => types.Any(other => other != t && t.IsAssignableFrom(other)));
        foreach (Type type in types.OrderBy(t => t.Name).Concat(Extras))
        {
            managers.Add(Blank(scene, type.Name.Split('`')[0]).AddComponent(type));
        }
        foreach (Component manager in managers.ToList())
        {
            Fill(manager, 0);
        }
        // The time token lies on the advance panel, which its tweener moves in and out.
        Host.Find("AdvanceInteractionManager/tokenDragHandler").transform.SetParent(Host.Find("AdvanceInteractionManager/tweener").transform, false);
        // The ring's spots are the children of its Circleplacer, which places them; a drag on its handler turns it.
        PuzzleCircleManager ring = managers.OfType<PuzzleCircleManager>().First();
        foreach (CircleSpot spot in ring.Spots)
        {
            spot.transform.SetParent(ring.Circle.transform, false);
        }
        Blank(ring.Circle.gameObject, "CircleRotator").AddComponent<CircleRotatorDragHandler>();
        // The tutorial's explanations and hand animations start hidden: each step shows its own.
        foreach (string name in new[] { "buyAnim", "useAnim", "pointsExplanation", "buttonExplanation", "holesExplanation",
            "nextPiecesExplanation", "incomeExplanation", "bonusExplanation", "menuExplanation" })
        {
            Host.Find("TutorialScreenManager/" + name).SetActive(false);
        }
        // One profile icon for each achievement of the game.
        AchievementsDisplayManager icons = managers.OfType<AchievementsDisplayManager>().First();
        foreach (string name in new[] { PXWAchievementsManager.Bonus7x7, PXWAchievementsManager.LeatherPatch, PXWAchievementsManager.Victory, PXWAchievementsManager.FullPurse })
        {
            AchievementHolder icon = Blank(icons.gameObject, name).AddComponent<AchievementHolder>();
            icon.Name = name;
            Fill(icon, 1);
            icons.AchievementIconsList.Add(icon);
        }
        PrefabHolder holder = managers.OfType<PrefabHolder>().First();
        foreach (int id in Enumerable.Range(1, 33).Concat(Enumerable.Range(1000, 5)))
        {
            holder.HUDPuzzlePieces.Add(new PrefabHolder.PiecePrefab { PieceId = id, Prefab = Blank(prefabs, "HUDPiece" + id) });
        }
        scene.SetActive(true);
        Host.Step(Commands.FrameTime);
    }

    /// <summary>A new object under parent, with the transitions tweeners that the scripts look for everywhere.</summary>
    private static GameObject Blank(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        child.AddComponent<zfTransformTweener>();
        child.AddComponent<zfUGUITweener>();
        return child;
    }

    private static bool IsSingleton(Type type)
    {
        return type != null && ((type.IsGenericType && type.GetGenericTypeDefinition() == typeof(zfMonoBehaviourSingleton<>)) || IsSingleton(type.BaseType));
    }

    private static Type TypeNamed(string name)
    {
        return new[] { typeof(PXWMainMenu), typeof(GameObject), typeof(UnityEngine.UI.Text), typeof(TrashMan) }
            .SelectMany(a => a.Assembly.GetTypes()).First(t => t.Name == name);
    }

    /// <summary>Fills the component's empty serialized references (public or [SerializeField] fields of engine
    /// object types, arrays and lists of them) with placeholders under its object, and fills those in turn.</summary>
    private static void Fill(Component owner, int depth)
    {
        for (Type type = owner.GetType(); type.Assembly == typeof(PXWMainMenu).Assembly; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if ((!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) || field.IsInitOnly)
                {
                    continue;
                }
                string key = type.Name.Split('`')[0] + "." + field.Name;
                Type fieldType = field.FieldType;
                Type element = fieldType.IsArray ? fieldType.GetElementType() : null;
                if (element != null && Fillable(element) && ((Array)field.GetValue(owner) ?? new object[0]).Length == 0)
                {
                    int size;
                    Array items = Array.CreateInstance(element, Sizes.TryGetValue(key, out size) ? size : 2);
                    for (int i = 0; i < items.Length; i++)
                    {
                        items.SetValue(Placeholder(owner, field.Name + i, element, key, depth), i);
                    }
                    field.SetValue(owner, items);
                }
                else if (Fillable(fieldType) && !(field.GetValue(owner) is UnityEngine.Object value && value))
                {
                    field.SetValue(owner, Placeholder(owner, field.Name, fieldType, key, depth));
                }
            }
        }
    }

    private static bool Fillable(Type type)
    {
        return typeof(UnityEngine.Object).IsAssignableFrom(type) && type != typeof(UnityEngine.Object) && type != typeof(MonoBehaviour);
    }

    /// <summary>The manager of that type if there is one, else a new blank object named after the field (under the
    /// owner, or for prefabs - fields named *Prefab* and PlaceEffect - under "Prefabs") with its parts.</summary>
    private static object Placeholder(Component owner, string name, Type type, string key, int depth)
    {
        Component manager = managers.FirstOrDefault(m => type.Assembly == m.GetType().Assembly && type.IsInstanceOfType(m));
        if (manager != null)
        {
            return manager;
        }
        if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
        {
            return Activator.CreateInstance(type, true);
        }
        bool prefab = name.Contains("Prefab") || name == "PlaceEffect";
        GameObject placeholder = Blank(prefab ? prefabs : owner.gameObject, name);
        string[] parts;
        Component part = null;
        foreach (string spec in Parts.TryGetValue(key, out parts) ? parts : new string[0])
        {
            string[] pair = spec.Split('=', ':');
            if (spec.Contains("="))
            {
                FieldInfo field = part.GetType().GetField(pair[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                field.SetValue(part, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, pair[1]) : System.Convert.ChangeType(pair[1], field.FieldType));
                continue;
            }
            GameObject target = spec.Contains(":") ? Blank(placeholder, pair[0]) : placeholder;
            string typeName = pair[pair.Length - 1];
            part = typeName.Length == 0 ? null : target.GetComponent(TypeNamed(typeName)) ?? target.AddComponent(TypeNamed(typeName));
            if (part != null && depth < 3)
            {
                Fill(part, depth + 1);
            }
        }
        if (type == typeof(GameObject))
        {
            return placeholder;
        }
        Type concrete = type.IsAbstract ? type.Assembly.GetTypes().First(t => !t.IsAbstract && type.IsAssignableFrom(t)) : type;
        Component result = placeholder.GetComponent(concrete) ?? placeholder.AddComponent(concrete);
        if (depth < 3)
        {
            Fill(result, depth + 1);
        }
        return result;
    }
}
