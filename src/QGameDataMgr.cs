/*
 * Holds the game's static data. The first access to Get creates a persistent object from a prefab
 * and parses every assigned text asset once. Most assets are CSV tables: a header row plus rows
 * keyed by an int in the first column. Each row becomes an object from CreateTable and is stored
 * in a QGameDataTable under its GAME_DATA_TYPE. Two assets instead hold plain rows of a key
 * followed by comma-separated values and go into static dictionaries. While rows are parsed,
 * static pass-ID bounds and a list of game elements are filled.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;

/// <summary>
/// 游戏基础资料类
/// </summary>
public class QGameDataMgr : MonoBehaviour
{
    #region 资料表
    public TextAsset m_assetGameColor;
    public TextAsset m_assetGameToolId;
    public TextAsset m_assetPassInfo;
    public TextAsset m_assetPassActivityInfo;
    public TextAsset m_assetGameElementInfo;
    public TextAsset m_assetGameElementImgs;
    public TextAsset m_assetGameElementList;
    public TextAsset m_assetGameLanguage;
    public TextAsset m_assetGameBoxTable;
    public TextAsset m_assetScenarioTable;
    public TextAsset m_assetGameRegisterTable;
    public TextAsset m_assetGamePassNoviceTable;
    public TextAsset m_assetGameNoviceTable;
    public TextAsset m_assetGameGuideDialogTable;
    public TextAsset m_assetGameTextTableTable;
    #endregion

    /// <summary>
    /// Stays null until the first Get and is cleared again in OnApplicationQuit.
    /// </summary>
    static QGameDataMgr m_instance = null;

    public static QGameDataMgr Get
    {
        get
        {
            if (null == m_instance)
            {
                GameObject container = (GameObject)Resources.Load("Prefabs/QGameDataContainer");
                container = (GameObject)Instantiate(container);
                container.name = "GameDataCtl";
                // m_instance is set before InitAsset runs, so if parsing reads Get it gets this
                // object instead of making a second one.
                m_instance = container.GetComponent<QGameDataMgr>();
				m_instance.InitAsset();
                DontDestroyOnLoad(container);
            }
            return m_instance;
        }
    }
    /// <summary>
    /// Empty; calling QGameDataMgr.Get.Init() only makes sure Get has created and parsed the data.
    /// </summary>
    public void Init() { }

    void Awake() { }

    //游戏结束释放资源
    public void OnApplicationQuit()
    {
        m_instance = null;
    }

    private QGameDataMgr() { }
    void InitAsset()
    {
        // Every type here goes through QGameDataTable and the CreateTable factory. Each type is
        // added once, because Hashtable.Add throws on a duplicate key.
        AddTable(GAME_DATA_TYPE.eGameColor, m_assetGameColor);
        AddTable(GAME_DATA_TYPE.eGameToolId, m_assetGameToolId);
        AddTable(GAME_DATA_TYPE.ePass, m_assetPassInfo);
        AddTable(GAME_DATA_TYPE.ePassActivity, m_assetPassActivityInfo);
        AddTable(GAME_DATA_TYPE.eGameElement, m_assetGameElementInfo);
        AddTable(GAME_DATA_TYPE.eGameElementImg, m_assetGameElementImgs);

        AddTable(GAME_DATA_TYPE.eLanguage, m_assetGameLanguage);
        AddTable(GAME_DATA_TYPE.eBox, m_assetGameBoxTable);
        AddTable(GAME_DATA_TYPE.eScenario, m_assetScenarioTable);
        AddTable(GAME_DATA_TYPE.eGameRegister, m_assetGameRegisterTable);
        AddTable(GAME_DATA_TYPE.eGamePassNovice, m_assetGamePassNoviceTable);
        AddTable(GAME_DATA_TYPE.eGuideDialog, m_assetGameGuideDialogTable);
        AddTable(GAME_DATA_TYPE.eGameText, m_assetGameTextTableTable);

        // These two assets are not CSV tables with a header row. Each row is a key followed by
        // values, parsed by AddArray into static dictionaries.
        AddArray(GAME_DATA_TYPE.eGameElementList, m_assetGameElementList);
        AddArray(GAME_DATA_TYPE.eGameNovice, m_assetGameNoviceTable);
    }

    void AddTable(GAME_DATA_TYPE eType, TextAsset assetText)
    {
        // Parsing happens inside the QGameDataTable constructor, so CreateTable side effects such
        // as MaxPassID and elementList are done by the time this returns.
        m_tableGameData.Add(eType, new QGameDataTable(eType, assetText));
    }
    void AddArray(GAME_DATA_TYPE eType, TextAsset assetText)
    {
        // Every non-blank row must contain a comma. Without one, IndexOf returns -1 and Substring
        // throws.
        string[] row = assetText.text.Split(new char[] { '\n' });
        for (int i = 0; i < row.Length; i++)
        {
            string item = row[i].Trim();
            if (item == string.Empty)
                continue;
            string key = item.Substring(0, item.IndexOf(","));
            // TrimEnd removes all trailing commas. For example, "3,1,2," becomes "3,1,2", giving
            // key "3" and values ["1","2"]. For "3,", the text trims to "3", which equals the key,
            // so the value array is empty.
            if (item.EndsWith(","))
                item = item.TrimEnd(new char[] { ',' });

            string[] arrVal = item == key ? new string[0] : item.Substring(item.IndexOf(",") + 1).Split(new char[] { ',' });
            CreateArray(eType, key, arrVal);
        }
    }

    /// <summary>
    /// Draws values at random until one is not none, not in filterTypes and not in
    /// GameDataArray.GameTypes. At least one enum value must pass all three checks, or the loop
    /// never ends.
    /// </summary>
    public GAME_DATA_ARRAY RandomElementType(GAME_DATA_ARRAY[] filterTypes)
    {
        var totalType = (GAME_DATA_ARRAY[])Enum.GetValues(typeof(GAME_DATA_ARRAY));
        GAME_DATA_ARRAY elementType = GAME_DATA_ARRAY.none;
        while (elementType == GAME_DATA_ARRAY.none || ((filterTypes != null && filterTypes.Length > 0 && Array.IndexOf(filterTypes, elementType) != -1) || Array.IndexOf(GameDataArray.GameTypes, elementType) != -1))
        {
            elementType = totalType[UnityEngine.Random.Range(0, totalType.Length)];
        }
        return elementType;
    }

    public GAME_DATA_ARRAY RandomElementType()
    {
        return RandomElementType(null);
    }

    public static void CreateArray(GAME_DATA_TYPE eType, string key, string[] values)
    {
        switch (eType)
        {
            case GAME_DATA_TYPE.eGameElementList:
                // Enum.Parse needs the key to be an exact GAME_DATA_ARRAY name and throws
                // otherwise. A key of none is left out, and Dictionary.Add throws on a repeated
                // key.
                var elementKey = (GAME_DATA_ARRAY)Enum.Parse(typeof(GAME_DATA_ARRAY), key);
                if (elementKey != GAME_DATA_ARRAY.none)
                    m_tableGameArrayData.Add(elementKey, values);// 需要特殊解析
                break;
            case GAME_DATA_TYPE.eGameNovice:
                // Every value and the key must be integer text; int.Parse throws on anything else.
                int[] nDatas = Array.ConvertAll<string, int>(values, s => int.Parse(s));
                m_tableGameNoviceData.Add(int.Parse(key), nDatas);
                break;
        }
    }

    #region 制表数据

    //主要的表类型
    static Dictionary<GAME_DATA_ARRAY, string[]> m_tableGameArrayData = new Dictionary<GAME_DATA_ARRAY, string[]>();
    /// <summary>
    /// Both dictionaries are static, so they are shared across instances and are filled only by
    /// AddArray.
    /// </summary>
    static Dictionary<int, int[]> m_tableGameNoviceData = new Dictionary<int, int[]>();
    //管理所有制表数据的表类型
    Hashtable m_tableGameData = new Hashtable();

    /// <summary>
    /// 解析制表的原子数据方法
    /// </summary>
    public static object CreateTable(GAME_DATA_TYPE eType, QGameDataTable dataTable, ArrayList arrayData)
    {
        switch (eType)
        {
            case GAME_DATA_TYPE.ePass:
                var pass = QDataPassItem.Create(dataTable, arrayData);
                // MinPassID starts at -1 to mean unset, and MaxPassID starts at 0. For pass IDs 5,
                // 2 and 9, min goes -1 to 5 to 2 and max goes 0 to 5 to 9.
                if (MaxPassID < pass.ID)
                    MaxPassID = pass.ID;
                if (MinPassID == -1 || MinPassID > pass.ID)
                    MinPassID = pass.ID;
                return pass;
            case GAME_DATA_TYPE.ePassActivity:
                var passActivity = QDataPassItem.Create(dataTable, arrayData);
                if (MaxPassActivityID < passActivity.ID)
                    MaxPassActivityID = passActivity.ID;
                if (MinPassActivityID == -1 || MinPassActivityID > passActivity.ID)
                    MinPassActivityID = passActivity.ID;
                return passActivity;
            case GAME_DATA_TYPE.eGameElement:
                var gameElement = QDataGameElement.Create(dataTable, arrayData);
                // Every parsed element is also kept in elementList, which is where
                // RandomDataGameElement picks from.
                elementList.Add(gameElement);
                return gameElement;
            case GAME_DATA_TYPE.eGameElementImg:
                return QDataGameElementImg.Create(dataTable, arrayData);
            case GAME_DATA_TYPE.eLanguage:
                return QDataLanguage.Create(dataTable, arrayData);
            case GAME_DATA_TYPE.eBox:
                return QDataGameBox.Create(dataTable, arrayData);
            case GAME_DATA_TYPE.eScenario:
                return QScenarioData.Create(dataTable, arrayData);
            case GAME_DATA_TYPE.eGameColor:
                return GameColor.Create(dataTable, arrayData);
            case GAME_DATA_TYPE.eGameRegister:
                return GameRegister.Create(dataTable, arrayData);
            case GAME_DATA_TYPE.eGameToolId:
                return GameToolID.Create(dataTable, arrayData);
            case GAME_DATA_TYPE.eGamePassNovice:
                return GamePassNovice.Create(dataTable, arrayData);
            case GAME_DATA_TYPE.eGuideDialog:
                return QGameGuideDialog.Create(dataTable, arrayData);
            case GAME_DATA_TYPE.eGameText:
                return QGameText.Create(dataTable, arrayData);
        }
        return null;
    }
    #endregion
    #region 基本对象（正常情况，谁也不会直接使用）
    private DataTableType GetDataTable(GAME_DATA_TYPE eType)
    {
        // The type must be one added through AddTable. For any other type the lookup gives null,
        // and reading m_containerData throws.
        QGameDataTable dataTable = (QGameDataTable)m_tableGameData[eType];
        return dataTable.m_containerData;
    }

    /// <summary>
    ///  取得资料容器里的对象集合
    /// </summary>
    public T[] GetValues<T>(GAME_DATA_TYPE type)
    {
        // Values come out in the dictionary's enumeration order, which is not guaranteed to be
        // sorted by key. A T that doesn't match the stored objects throws InvalidCastException.
        Dictionary<int, object> container = GetDataTable(type);
        var list = new T[container.Values.Count];
        var index = 0;
        foreach (var item in container)
        {
            list[index] = (T)item.Value;
            index++;
        }
        return list;
    }
    /// <summary>
    /// 查询游戏配置数据，返回实际对象
    /// </summary>
    public T FindValue<T>(GAME_DATA_TYPE type, int key)
    {
        DataTableType container = GetDataTable(type);
        if (container.ContainsKey(key))
        {
            return (T)container[key];
        }
        // A missing key gives default(T), which is null for the class types used here. Callers
        // must check for it.
        return default(T);
    }
    #endregion
    #region 资料直接存取访问器
    public QDataPassItem FindPassData(int index)
    {
        return FindValue<QDataPassItem>(GAME_DATA_TYPE.ePass, index);
    }
    public QDataPassItem FindPassActivityData(int index)
    {
        return FindValue<QDataPassItem>(GAME_DATA_TYPE.ePassActivity, index);
    }
    public QDataPassItem[] GetPasss()
    {
        return GetValues<QDataPassItem>(GAME_DATA_TYPE.ePass);
    }
    public QDataPassItem[] GetPassActivitys()
    {
        return GetValues<QDataPassItem>(GAME_DATA_TYPE.ePassActivity);
    }
    public QScenarioData FindScenario(int ID)
    {
        return FindValue<QScenarioData>(GAME_DATA_TYPE.eScenario, ID);
    }
    public QDataLanguage FindLanguage(int ID)
    {
        return FindValue<QDataLanguage>(GAME_DATA_TYPE.eLanguage, ID);
    }
    public QDataGameBox FindBox(int ID)
    {
        return FindValue<QDataGameBox>(GAME_DATA_TYPE.eBox, ID);
    }
    public QDataGameElement FindGameElement(int index)
    {
        return FindValue<QDataGameElement>(GAME_DATA_TYPE.eGameElement, index);
    }
    public QDataGameElementImg[] GetGameElementImgs()
    {
        return GetValues<QDataGameElementImg>(GAME_DATA_TYPE.eGameElementImg);
    }
    public string[] GetGameElements(GAME_DATA_ARRAY type)
    {
        // Unlike FindValue, these dictionary lookups throw KeyNotFoundException for a key that was
        // never loaded.
        return m_tableGameArrayData[type];
    }

    public int[] GetGamePassGuideElements(int ID)
    {
        return m_tableGameNoviceData[ID];
    }
    static ArrayList elementList = new ArrayList();
    public QDataGameElement RandomDataGameElement()
    {
        // The eGameElement table must have produced at least one element. With an empty list,
        // Range(0, 0) returns 0 and the index throws.
        return (QDataGameElement)elementList[UnityEngine.Random.Range(0, elementList.Count)];
    }
    static int maxPassID = 0;
    public static int MaxPassID
    {
        get { return maxPassID; }
        set { maxPassID = value; }
    }
    static int minPassID = -1;
    public static int MinPassID
    {
        get { return minPassID; }
        set { minPassID = value; }
    }

    static int maxPassActivityID = 0;
    public static int MaxPassActivityID
    {
        get { return maxPassActivityID; }
        set { maxPassActivityID = value; }
    }
    static int minPassActivityID = -1;
    public static int MinPassActivityID
    {
        get { return minPassActivityID; }
        set { minPassActivityID = value; }
    }
    #endregion
}

/// <summary>
/// The named subclass is what GetValues and FindValue receive, so the tables can be used as a plain
/// Dictionary&lt;int, object&gt;.
/// </summary>
public class DataTableType : Dictionary<int, object> { }

#region CsvFile loader
/// <summary>
/// Parses one CSV asset. The first row gives the column names, which the Create methods look up by
/// name through the GetDataBy helpers. Each later row is stored under the int in its first field.
/// </summary>
public class QGameDataTable
{
    ArrayList m_columnList = null;
    public DataTableType m_containerData = new DataTableType();

    public QGameDataTable(GAME_DATA_TYPE eType, TextAsset csvFile)
    {
        Load(eType, csvFile);
    }

    public bool Load(GAME_DATA_TYPE eType, TextAsset csvFile)
    {
        if (null == csvFile)
        {
            return false;
        }
        string sText = csvFile.text;
        // Rows are split on '\n' only. A '\r' left at a line end is never part of an unquoted
        // field, because the field pattern excludes it.
        string[] strRow = sText.Split("\n"[0]);
        // If the header can't be read, Load returns false. The constructor ignores that value, so
        // the table is simply left empty.
        if (ReadColumn(ref strRow) == false)
            return false;
        try
        {
            for (int i = 1; i < strRow.Length; ++i)
            {
                ArrayList arrayData = SplitCsvLine(strRow[i]);
                if (arrayData.Count <= 0)
                    continue;

                // A row whose key is not a number is skipped.
                int key;
                // A repeated key keeps the first row with that key and skips the later ones.
                if (!int.TryParse((string)arrayData[0], out key))
                    continue;
                if (m_containerData.ContainsKey(key))
                    continue;

                try
                {
                    // A bad value (NotConvertTableData) or any other exception skips just that
                    // row. A missing column (NotExistColumn) stops the load, but rows added before
                    // it stay in the table.
                    m_containerData.Add(key, QGameDataMgr.CreateTable(eType, this, arrayData));
                }
                catch (NotConvertTableData) { }
                catch (NotExistColumn)
                {
                    return false;
                }
                catch (Exception) { }
            }
        }
        catch (Exception) { }
        return true;
    }
    static ArrayList SplitCsvLine(string line)
    {
        // Each match is one field: an empty field before a comma or line break, a quoted field, or
        // an unquoted run. For example, "1,,b" gives ["1","","b"]. A quoted field keeps any
        // doubled quotes inside it as two characters.
        string pattern = "(((?<x>(?=[,\\r\\n]+))|\"(?<x>([^\"]|\"\")+)\"|(?<x>[^,\\r\\n]+)),?)";
        // ExplicitCapture leaves the named group x as the only capturing group, so Groups[1] is
        // the field text.
        Regex r = new Regex(pattern, RegexOptions.ExplicitCapture);
        MatchCollection mc = r.Matches(line);
        ArrayList arrayData = new ArrayList();
        foreach (Match m in mc)
        {
            arrayData.Add(m.Groups[1].Value);
        }
        return arrayData;
    }
    // 若是使用Excel 产生资料这需要移除第一列编码
    void RemoveCodeTag()
    {
        string strData = (string)m_columnList[0];

        char[] chars = strData.ToCharArray();
        int index = 0;
        // Removes every character before the first letter of the first column name. A leading
        // byte-order mark on "ID" leaves "ID". If the name has no letter at all, it becomes an
        // empty string.
        for (index = 0; index < chars.Length; index++)
        {
            if (Char.IsLetter(chars[index]))
                break;
        }
        m_columnList[0] = strData.Remove(0, index);
    }
    bool ReadColumn(ref string[] rowData)
    {
        if (rowData.Length <= 0)
            return false;
        m_columnList = SplitCsvLine(rowData[0]);
        if (m_columnList.Count <= 0)
            return false;
        RemoveCodeTag();
        return true;
    }
    public int FindColumn(string columnName)
    {
        // The match is exact and case-sensitive. It returns -1 if the name is not in the header.
        return m_columnList.IndexOf(columnName);
    }
    public object FindData(int key)
    {
        if ((m_containerData.ContainsKey(key)) == false)
            return null;
        return m_containerData[key];
    }
    public int GetCount()
    {
        return m_containerData.Count;
    }
    public object GetHashTable()
    {
        return m_containerData;
    }
    #region 批量整理数据
    /// <summary>
    /// A missing column throws NotExistColumn, which stops the whole load. A short row gives 0.
    /// Text that isn't a number, including an empty cell, throws NotConvertTableData and only that
    /// row is skipped.
    /// </summary>
    public int GetDataByInt(ArrayList arrayData, string nameColumn)
    {
        int columnIndex = FindColumn(nameColumn);
        if (columnIndex == -1)
        {
            Exception e = new NotExistColumn(nameColumn);
            throw e;
        }
        if (arrayData.Count <= columnIndex)
            return 0;
        int result = 0;
        try
        {
            result = Convert.ToInt32((string)arrayData[columnIndex]);
        }
        catch (FormatException)
        {
            Exception e = new NotConvertTableData(nameColumn, "int", arrayData[columnIndex].ToString());
            throw e;
        }
        return result;
    }
    /// <summary>
    /// Unlike the int version, a missing column here gives 0 instead of throwing.
    /// </summary>
    public float GetDataByFloat(ArrayList arrayData, string nameColumn)
    {
        int columnIndex = FindColumn(nameColumn);
        if (columnIndex == -1)
            return 0.0f;
        if (arrayData.Count <= columnIndex)
            return 0.0f;
        float result = 0.0f;
        try
        {
            // InvariantCulture makes "1.5" parse the same way whatever the device's locale is.
            result = (float)Convert.ToDouble((string)arrayData[columnIndex], System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (FormatException)
        {
            Exception e = new NotConvertTableData(nameColumn, "float", arrayData[columnIndex].ToString());
            throw e;
        }
        return result;
    }
    public string GetDataByString(ArrayList arrayData, string nameColumn)
    {
        // A missing column or a short row gives an empty string, so nothing in this method stops a
        // load.
        int columnIndex = FindColumn(nameColumn);
        if (columnIndex == -1)
            return string.Empty;
        if (arrayData.Count <= columnIndex)
            return string.Empty;
        string result = string.Empty;
        try
        {
            result = (string)arrayData[columnIndex];
        }
        catch (FormatException)
        {
            Exception e = new NotConvertTableData(nameColumn, "string", arrayData[columnIndex].ToString());
            throw e;
        }
        return result;
    }
    #endregion

    #region 抛出异常
    /// <summary>
    /// Load catches this type to skip the current row. The fields keep the column, the expected
    /// type and the text that failed.
    /// </summary>
    public class NotConvertTableData : Exception
    {
        public string columnname;
        public string typename;
        public string value;
        public NotConvertTableData(string columnname,
                                    string typename,
                                    string value)
        {
            this.columnname = columnname;
            this.typename = typename;
            this.value = value;
        }
    }
    /// <summary>
    /// Load catches this type to end the load for the whole table.
    /// </summary>
    public class NotExistColumn : Exception
    {
        public string columnname;
        public NotExistColumn(string columnname)
        {
            this.columnname = columnname;
        }
    }
    #endregion
}
#endregion
