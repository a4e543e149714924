/*
 * Builds a month-grid date picker in code when the component wakes, then redraws only the day grid
 * each time the shown month changes. Build creates the shadow, background, previous/next buttons,
 * month label, weekday header and an empty grid container, then draws the current month. mCount (a
 * 0-based month) and yCount are state shared by Build, OnPrev and OnNext, and each of them passes
 * the pair to DrawGrid. DrawGrid destroys the old cells and adds one button per day, and each
 * button calls Pick. Pick raises OnDatePicked with a "yyyy-MM-dd" string and hides the picker, or
 * raises it with null for a date after today.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Month-grid date picker. <c>Build()</c> assembles the UI in code beneath
/// this component's RectTransform.
/// </summary>
public class DatePicker : MonoBehaviour
{
    public const float PickerWidth = 240f;
    public const float PickerHeight = 175f;

    /// <summary>
    /// Indexed by the 0-based month held in mCount, so index 0 is January.
    /// </summary>
    static readonly string[] MonthEn =
    {
        "January", "February", "March", "April", "May", "June",
        "July", "August", "September", "October", "November", "December"
    };

    /// <summary>
    /// Monday-first order, so index i sits in column i + 1. This matches DrawGrid, where colIndex 1
    /// is Monday and 7 is Sunday.
    /// </summary>
    static readonly string[] DayEn = { "Mo", "Tu", "We", "Th", "Fr", "Sa", "Su" };

    readonly Color fontColor = new Color32(51, 51, 51, 255);
    readonly Color todayColor = new Color32(4, 33, 98, 255);
    readonly Color topColor = new Color32(238, 238, 238, 255);
    readonly Color bottomColor = new Color32(191, 191, 191, 255);
    readonly Color borderColor = new Color(0f, 0f, 0f, 0.35f);
    readonly Color cellColor = new Color32(238, 238, 238, 255);

    /// <summary>
    /// Shared by every picker. It must be assigned before a picker's Awake runs for that picker's
    /// shadow and background to get it. While it is null, images stay plain rectangles.
    /// </summary>
    public static Sprite RoundSprite;

    /// <summary>Fires with the picked "yyyy-MM-dd" string, or null for a future date.</summary>
    public event Action<string> OnDatePicked;

    public string SelectedDate { get; private set; }

    RectTransform grid;
    TextMeshProUGUI monthLabel;

    /// <summary>
    /// mCount holds a month from 0 to 11 and yCount a calendar year. Both stay int.MinValue until
    /// Build sets them to the current month.
    /// </summary>
    int mCount = int.MinValue, yCount = int.MinValue;

    void Awake()
    {
        Build();
    }

    void Build()
    {
        var root = GetComponent<RectTransform>();
        if (root == null)
        {
            root = gameObject.AddComponent<RectTransform>();
        }
        // Every child is anchored to the centre of this fixed 240 by 175 area, so the positions
        // used below are offsets from that centre.
        root.sizeDelta = new Vector2(PickerWidth, PickerHeight);

        // ---- drop shadow + panel background ----
        var shadow = MakeImage(transform, "Shadow", borderColor,
            new Vector2(3f, -3f), new Vector2(242f, 177f));
        // Later siblings render on top, so moving the shadow first keeps it behind the background
        // and all the controls.
        shadow.transform.SetAsFirstSibling();
        MakeImage(transform, "BG",
            Color.Lerp(topColor, bottomColor, 0.5f),
            Vector2.zero, new Vector2(PickerWidth, PickerHeight));

        // ---- month navigation ----
        MakeButton(transform, "Prev", "\u25C4", new Vector2(-102f, 73.5f), OnPrev);
        MakeButton(transform, "Next", "\u25BA", new Vector2(102f, 73.5f), OnNext);
        monthLabel = MakeText(transform, "Month", "", new Vector2(0f, 72.5f),
            new Vector2(PickerWidth, 22f), 12, TextAlignmentOptions.Center, fontColor);

        // ---- day-of-week header ----
        var dayHeader = new GameObject("DayNames", typeof(RectTransform)).GetComponent<RectTransform>();
        dayHeader.SetParent(transform, false);
        dayHeader.sizeDelta = new Vector2(PickerWidth, 22f);
        dayHeader.pivot = dayHeader.anchorMax = dayHeader.anchorMin = new Vector2(0.5f, 0.5f);
        dayHeader.anchoredPosition = new Vector2(0f, 51.5f);
        for (int i = 0; i < 7; i++)
        {
            float x = ColumnX(i + 1);
            var t = MakeText(dayHeader, DayEn[i], DayEn[i], new Vector2(x, 0f),
                new Vector2(30f, 20f), 11, TextAlignmentOptions.Center, fontColor);
            t.fontStyle = FontStyles.Bold;
        }

        // ---- day grid container ----
        grid = new GameObject("Grid", typeof(RectTransform)).GetComponent<RectTransform>();
        grid.SetParent(transform, false);
        grid.pivot = grid.anchorMax = grid.anchorMin = new Vector2(0.5f, 0.5f);
        grid.sizeDelta = new Vector2(PickerWidth, PickerHeight);
        grid.anchoredPosition = Vector2.zero;

        var now = DateTime.Now;
        // DateTime months are 1-based, so subtracting 1 gives the 0-based index that MonthEn and
        // OnPrev/OnNext use.
        mCount = now.Month - 1;
        yCount = now.Year;
        DrawGrid(mCount, yCount);
    }

    void DrawGrid(int mm, int yy)
    {
        // DestroyImmediate removes each child at once, so childCount shrinks as it goes. Walking
        // from the last index down keeps the remaining indices valid.
        for (int i = grid.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(grid.GetChild(i).gameObject);
        }

        monthLabel.text = MonthEn[mm] + " " + yy;

        // Adds 1 to turn the 0-based month back into the 1-based month that DateTime expects.
        int daysInMonth = DateTime.DaysInMonth(yy, mm + 1);
        DateTime monthStart = new DateTime(yy, mm + 1, 1);
        // DayOfWeek counts Sunday as 0, so it is remapped to 7 to give Monday = 1 through Sunday =
        // 7. For example, a month starting on a Wednesday begins in column 3.
        int colIndex = monthStart.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)monthStart.DayOfWeek;
        var now = DateTime.Now;
        int row = 1;
        for (int day = 1; day <= daysInMonth; day++)
        {
            // A new row starts whenever the column wraps back to Monday. Day 1 is excluded, so a
            // month that begins on a Monday still starts in row 1.
            if (colIndex == 1 && day != 1)
            {
                row++;
            }

            float x = ColumnX(colIndex);
            // Row 1 gives 87.5 − 50 − 10 = 27.5, and each further row sits 20 lower. A 31-day
            // month that starts on a Sunday needs six rows, and the last one lands at −72.5.
            float y = 87.5f - (row * 20f + 30f) - 10f;

            var cellGo = new GameObject(yy + "-" + (mm + 1) + "-" + day,
                typeof(RectTransform), typeof(CanvasRenderer), typeof(Image), typeof(Button));
            var cellRect = cellGo.GetComponent<RectTransform>();
            cellRect.SetParent(grid, false);
            cellRect.pivot = cellRect.anchorMax = cellRect.anchorMin = new Vector2(0.5f, 0.5f);
            cellRect.sizeDelta = new Vector2(27f, 18f);
            cellRect.anchoredPosition = new Vector2(x, y);

            var img = cellGo.GetComponent<Image>();
            img.color = cellColor;
            if (RoundSprite != null)
            {
                img.sprite = RoundSprite;
                img.type = Image.Type.Sliced;
                img.pixelsPerUnitMultiplier = 4f;
            }

            bool isToday = now.Year == yy && now.Month == mm + 1 && now.Day == day;
            var label = MakeText(cellRect, "t", day.ToString(), Vector2.zero, cellRect.sizeDelta,
                12, TextAlignmentOptions.Center, isToday ? todayColor : fontColor);
            if (isToday)
            {
                label.fontStyle = FontStyles.Bold;
            }

            // The for-loop variable day is one variable shared by every iteration. Without these
            // copies, every lambda would see its final value, daysInMonth + 1.
            int dd = day, mmC = mm + 1, yyC = yy; // capture per-iteration
            cellGo.GetComponent<Button>().onClick.AddListener(
                () => Pick(yyC, mmC, dd));

            // After Sunday (column 7) the next day goes back to Monday (column 1).
            colIndex = colIndex == 7 ? 1 : colIndex + 1;
        }
    }

    void Pick(int yy, int mm, int dd)
    {
        var picked = new DateTime(yy, mm, dd);
        // Compares dates only, so today itself can be picked. For a future day, SelectedDate keeps
        // its previous value and the picker stays visible.
        if (picked.Date > DateTime.Now.Date)
        {
            OnDatePicked?.Invoke(null);
            return;
        }

        SelectedDate = string.Format("{0:D4}-{1:D2}-{2:D2}", yy, mm, dd);
        OnDatePicked?.Invoke(SelectedDate);
        // Subscribers are notified before the picker hides itself.
        gameObject.SetActive(false);
    }

    void OnNext()
    {
        // Moving forward from December wraps to January of the next year.
        if (mCount == 11)
        {
            mCount = 0;
            yCount++;
        }
        else
        {
            mCount++;
        }
        DrawGrid(mCount, yCount);
    }

    void OnPrev()
    {
        // Moving back from January wraps to December of the previous year.
        if (mCount == 0)
        {
            mCount = 11;
            yCount--;
        }
        else
        {
            mCount--;
        }
        DrawGrid(mCount, yCount);
    }

    static float ColumnX(int dayNr)
    {
        // Column 4 (Thursday) is centred at 0 with 32 units between columns, so column 1 is at −96
        // and column 7 at 96.
        return (dayNr - 4) * 32f;
    }

    // ---------- tiny UI factories ----------

    static Image MakeImage(Transform parent, string name, Color c, Vector2 pos, Vector2 size)
    {
        var go = new GameObject(name, typeof(RectTransform), typeof(CanvasRenderer), typeof(Image));
        go.transform.SetParent(parent, false);
        var rect = go.GetComponent<RectTransform>();
        rect.pivot = rect.anchorMax = rect.anchorMin = new Vector2(0.5f, 0.5f);
        rect.anchoredPosition = pos;
        rect.sizeDelta = size;
        var img = go.GetComponent<Image>();
        img.color = c;
        if (RoundSprite != null)
        {
            img.sprite = RoundSprite;
            img.type = Image.Type.Sliced;
            // Panels use a multiplier of 2, while DrawGrid uses 4 for day cells, so the sliced
            // borders are drawn smaller on the cells.
            img.pixelsPerUnitMultiplier = 2f;
        }
        return img;
    }

    static TextMeshProUGUI MakeText(Transform parent, string name, string text, Vector2 pos,
                                    Vector2 size, int fontSize, TextAlignmentOptions align, Color c)
    {
        var go = new GameObject(name, typeof(RectTransform), typeof(CanvasRenderer), typeof(TextMeshProUGUI));
        go.transform.SetParent(parent, false);
        var rect = go.GetComponent<RectTransform>();
        rect.pivot = rect.anchorMax = rect.anchorMin = new Vector2(0.5f, 0.5f);
        rect.anchoredPosition = pos;
        rect.sizeDelta = size;
        var t = go.GetComponent<TextMeshProUGUI>();
        t.text = text;
        t.fontSize = fontSize;
        t.color = c;
        t.alignment = align;
        // Every label starts bold. Callers change fontStyle afterwards if they need a different
        // style.
        t.fontStyle = FontStyles.Bold;
        // Keeps the text from catching pointer events, so clicks pass to the Button on the parent
        // cell or arrow.
        t.raycastTarget = false;
        return t;
    }

    static void MakeButton(Transform parent, string name, string glyph, Vector2 pos, UnityEngine.Events.UnityAction click)
    {
        var go = new GameObject(name, typeof(RectTransform), typeof(CanvasRenderer), typeof(Image), typeof(Button));
        go.transform.SetParent(parent, false);
        var rect = go.GetComponent<RectTransform>();
        rect.pivot = rect.anchorMax = rect.anchorMin = new Vector2(0.5f, 0.5f);
        rect.anchoredPosition = pos;
        rect.sizeDelta = new Vector2(24f, 24f);
        var img = go.GetComponent<Image>();
        img.color = Color.clear; // transparent — only the glyph shows
        MakeText(go.transform, "g", glyph, Vector2.zero, new Vector2(24f, 24f), 18,
            TextAlignmentOptions.Center, Color.black);
        // The click handler is OnPrev or OnNext. Each of them updates the shared month state and
        // redraws the grid.
        go.GetComponent<Button>().onClick.AddListener(click);
    }
}
