/*
 * Stores favorited model details in a local iBoxDB database under Application.persistentDataPath,
 * in a table keyed by modelName. Start opens the database and keeps the AutoBox in db. Every read,
 * insert and delete goes through db, so those calls work only after Start has run. Reads return
 * field values as flat string lists in fixed positions, which callers must index by.
 */
using UnityEngine;

using System;


using System.Collections.Generic;

using System.Threading;

using iBoxDB.LocalServer;

using System.IO;

public class Model_DB : MonoBehaviour {

    public static Model_DB instance = null;

    string path;

    /// <summary>
    /// The field names are the column names used in the queries below and the JSON keys that
    /// ReadJson maps from.
    /// </summary>
    public class ModelParameter//定义要保存的数据结构

    {

        public string modelName;

        public string left_Image_Address;

        public string model_Company;

        public string model_Day;

        public string model_Phone;

        public string model_MobilePhone;

        public string model_Location;

        public string model_Type;

        public string model_Material;

        public string model_Size;

        public string model_Description;

        public string collectModel_Time;

    }

    public DB modelDB;

    public DB.AutoBox db;

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        path = Application.persistentDataPath;
        Debuger.Log (path); 
        if (db == null)

        {

            // Root sets the folder that holds the database files, and it has to be called before
            // the DB is created.
            DB.Root(path);
            Debuger.Log("linked");
            Xamarin_IL2CPP_MakeSureClassesAreLinked();
            Debuger.Log("create!");
            modelDB = new DB(1);

            Debuger.Log("config!");
            // Making modelName the key means each name identifies at most one row.
            modelDB.GetConfig().EnsureTable<ModelParameter>("Modeles_Table", "modelName");
            Debuger.Log("min config!");
            modelDB.MinConfig();
            Debuger.Log("opnen!");
            // Open returns the AutoBox used for all later access; db stays null until this line
            // runs.
            db = modelDB.Open();

        }

    }




    public void SaveModelInfo(string _modelName, string left_Image_Address, string _model_Company, string _model_Day, string _model_Phone, string _model_MobilePhone, string _model_Location, string _model_Type, string _model_Material, string _model_Size, string _model_Description, string _collectModel_Time)
    {

        ModelParameter newModel = new ModelParameter();

        newModel.modelName = _modelName;

        newModel.left_Image_Address = left_Image_Address;

        newModel.model_Company = _model_Company;

        newModel.model_Day = _model_Day;

        newModel.model_Phone = _model_Phone;

        newModel.model_MobilePhone = _model_MobilePhone;

        newModel.model_Location = _model_Location;

        newModel.model_Type = _model_Type;

        newModel.model_Material = _model_Material;

        newModel.model_Size = _model_Size;

        newModel.model_Description = _model_Description;

        newModel.collectModel_Time = _collectModel_Time;



        

        db.Insert<ModelParameter>("Modeles_Table",newModel);

    }



    public void DelInfo(string modelname)

    {

        try

        { 

            // Deletes the row whose key equals the given model name.
            db.Delete("Modeles_Table", modelname);

            Debuger.Log("删除成功");

        }

        catch (Exception e)

        {

            throw e;



        }

    }



    /// <summary>

    /// 数据库中读取模型信息

    /// 

    /// </summary>

    /// <returns>The info.</returns>

    /// <param name="modelname">Model name.</param>

    public List<string> ReadInfo(string modelname)

    {



        List<string> savedModelInfo = new List<string>();

        // Because modelName is the key, this yields at most one row, so the result is either 10
        // strings or an empty list when the name is not stored.
        foreach (var info in  db.Select<ModelParameter>("from Modeles_Table where modelName==?", modelname))

        {

            // The order is image, company, day, phone, mobile phone, location, type, material,
            // size, description; modelName itself is not included.
            savedModelInfo.Add(info.left_Image_Address);

            savedModelInfo.Add(info.model_Company);

            savedModelInfo.Add(info.model_Day);

            savedModelInfo.Add(info.model_Phone);

            savedModelInfo.Add(info.model_MobilePhone);

            savedModelInfo.Add(info.model_Location);

            savedModelInfo.Add(info.model_Type);

            savedModelInfo.Add(info.model_Material);

            savedModelInfo.Add(info.model_Size);

            savedModelInfo.Add(info.model_Description);

        }

        return savedModelInfo;

    }

    /// <summary>

    /// 数据库中读取模型名称，按收藏时间倒序

    /// 

    /// </summary>

    /// <returns>The model names.</returns>

    public List<string> ReturnModelNames()

    {



        List<string> savedModelInfo = new List<string>();

        // collectModel_Time is a string, so rows sort as text. Newest-first holds only if the
        // stored times use a fixed-width format with the most significant part first.
        foreach (var info in db.Select<ModelParameter>("from Modeles_Table order by  collectModel_Time  desc"))

        {

            savedModelInfo.Add(info.modelName);

        }

        return savedModelInfo;

    }

    public List<string> ReadJson(string jsonStr)
    {
        if(jsonStr == null)
        {
            return null;
        }

        var savedModelInfo = new List<string>();
        // LitJson maps JSON keys onto ModelParameter fields by name.
        var modelInfo = LitJson.JsonMapper.ToObject<ModelParameter>(jsonStr);

        // Returns 11 entries in a different order from ReadInfo: image, name, company, type,
        // material, size, description, day, phone, mobile phone, location.
        savedModelInfo.Add(modelInfo.left_Image_Address);
        savedModelInfo.Add(modelInfo.modelName);
        savedModelInfo.Add(modelInfo.model_Company);
        savedModelInfo.Add(modelInfo.model_Type);
        savedModelInfo.Add(modelInfo.model_Material);
        savedModelInfo.Add(modelInfo.model_Size);
        savedModelInfo.Add(modelInfo.model_Description);
        savedModelInfo.Add(modelInfo.model_Day);
        savedModelInfo.Add(modelInfo.model_Phone);
        savedModelInfo.Add(modelInfo.model_MobilePhone);
        savedModelInfo.Add(modelInfo.model_Location);
        return savedModelInfo;
    }




    static void Xamarin_IL2CPP_MakeSureClassesAreLinked()
    { 
            // Ticks is 0 only at the very start of year 1, which the current time never is, so the
            // IO calls below are referenced in the build but never run.
            if (DateTime.Now.Ticks == 0)
            {
                new System.IO.FileStream(string.Empty, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite, 1);
                new System.IO.FileStream(string.Empty, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite, 1, false);
                System.IO.File.Delete(System.IO.FileAccess.ReadWrite.ToString());
                System.IO.File.Exists(System.IO.FileShare.ReadWrite.ToString());
                string.Intern(System.IO.FileOptions.None.ToString());
                System.Threading.Thread.Sleep(FileMode.OpenOrCreate.GetHashCode());
            }
    }
 
   



}
