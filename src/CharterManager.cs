/*
 * Holds character records and the static lookup tables for skills, traits and character types. A
 * Charter built from names turns each trait and skill name into its index in these tables, so
 * SetTest must fill the tables first, or every lookup gives -1. ClosedUI hides its object when the
 * pointer leaves it and then has PaletteManager reload the colours.
 */
using System.Collections.Generic;

public class Charter
{
    public string NamePublic;
    public string Name;
    public int Id;
    public UnityEngine.Sprite Avatar;
    public string BodyTayp;
    public float[] Hunger;
    public float Fatigue;
    public float Mood;

    public string CharTayp;
    public int LeaderShip;
    public List<int> Traits;
    public List<int> Skills;

    /// <summary>
    /// Sets only the display name; Traits and Skills stay null.
    /// </summary>
    public Charter(string name)
    {
        NamePublic = name;

    }

    /// <summary>
    /// Each name becomes its index in the matching table, in input order; an unknown name is stored
    /// as -1.
    /// </summary>
    public Charter(string name, int id, string[] traits, string[] skills)
    {
        Name = name;
        Id = id;
        int[] ids = new int[traits.Length];
        for (int i = 0; i < ids.Length; i++) ids[i] = CharterManager.GetTraitId(traits[i]);
        Traits = new List<int>(ids);

        ids = new int[skills.Length];
        for (int i = 0; i < ids.Length; i++) ids[i] = CharterManager.GetSkillId(skills[i]);
        Skills = new List<int>(ids);
    }

    public Charter(string name, int id, int[] traits, int[] skills)
    {
        Name = name;
        Id = id;
        // The lists are built from copies of the arrays, so later changes to the arrays don't
        // reach them.
        Traits = new List<int>(traits);
        Skills = new List<int>(skills);
    }

    public void SetWork(string workName, General.WorkBeanch work)
    {

    }
    public void CallWork()
    {

    }
}

internal static class CharterManager
{
    private static List<Charter> Charters = new List<Charter>();
 
    public class Skill
    {
        public string Name;
        public float Point;

        public Skill(string name)
        {
            Name = name;
        }
    }

    public class Traits
    {
        public string Name;
        public string FullText;
        public string Effect;

        public Traits(string name)
        {
            Name = name;
        }
    }
    static List<Traits> Traitss = new List<Traits>();
    public static List<Skill> Skills = new List<Skill>();

    public static List<string> CharTayp;

    public static void SetTest()
    {
        
        // Each name's position is the id stored in Charter.Skills, so reordering these names
        // changes what the stored ids mean. Calling SetTest twice appends duplicates, but
        // FindIndex returns the first match, so the ids stay the same.
        string[] skillNames = {"Leadership","Готовка","Strength","Фермерство","Горное дело","Трудолюбие","Переноска","Рыбалка" };
        for (int i = 0; i < skillNames.Length; i++) Skills.Add(new Skill(skillNames[i]));
    

        string[] charTaypNames = { "Ленивый", "Трудолюбивый", "Властный", "Озорной", "Обжора" };
        CharTayp = new List<string>(charTaypNames);

        string[] traitNames = { "Сильный", "Ловкий", "Бытсрый", "Понимающий" };
        for (int i = 0; i < traitNames.Length; i++) Traitss.Add(new Traits(traitNames[i]));
    }

    /// <summary>
    /// Matching is exact and case-sensitive; FindIndex gives -1 when no name matches.
    /// </summary>
    public static int GetTraitId(string str) => Traitss.FindIndex(t => t.Name == str);
    public static int GetSkillId(string str) => Skills.FindIndex(t => t.Name == str);
}

public class ClosedUI : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IPointerExitHandler
{
    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        transform.gameObject.SetActive(false);
        PaletteManager.ReloadColor();
    }
}
