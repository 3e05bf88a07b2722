/*
 * Stores favourite products and pictures in two iBoxDB tables that Awake opens under
 * persistentDataPath. Each row is a FavoriteParameter keyed by id, holding the object as LitJson
 * text and its favourite time as a 17-digit string. Saving rejects duplicates and bumps the like
 * count. It then tells ProductInfoParse and marks the favourites list for a reload. Reading
 * deserialises rows newest first. The update paths rewrite only rows that already exist. The sync
 * coroutines post the listed ids to the server, merge the returned data into the list items and
 * write changed items back.
 */
using UnityEngine;

using System;

using System.Collections;

using System.Collections.Generic;

using iBoxDB.LocalServer;

using BestHTTP;

using LitJson;

using lanravan;

using EnhancedUI;

using EnhancedScrollerDemos.MultipleCellTypesDemo;

/// <summary>
/// 收藏夹数据库：商品和壁画的收藏保存在 persistentDataPath 下的 iBoxDB 中，每个编号一行
/// </summary>
public class DBManager : MonoBehaviour {

    public static DBManager instance = null;

    const string product_table = "Product_Table";

    const string picture_table = "Picture_Table";

    /// <summary>
    /// 收藏表的一行：编号为主键，收藏时间为定宽字符串(按字符串倒序即最新在前)，para_json 为 ProductPara / PicturePara 的 LitJson 文本
    /// </summary>
    public class FavoriteParameter
    {
        public string id;

        public string favorite_time;

        public string para_json;
    }

    public DB favoriteDB;

    public DB.AutoBox db;

    void Awake()
    {
        instance = this;
        // The database is opened only while db is unset.
        if (db == null)
        {
            // Root sets the folder where iBoxDB keeps its files; it must be called before the DB
            // is created.
            DB.Root(Application.persistentDataPath);
            // 1 号库留给 Model_DB
            favoriteDB = new DB(2);
            // Both tables use FavoriteParameter rows keyed by id, and they must be declared before
            // Open.
            favoriteDB.GetConfig().EnsureTable<FavoriteParameter>(product_table, "id");
            favoriteDB.GetConfig().EnsureTable<FavoriteParameter>(picture_table, "id");
            favoriteDB.MinConfig();
            // The AutoBox returned by Open serves every later select, insert, update and delete.
            db = favoriteDB.Open();
            Debuger.Log("favorite db opened: " + Application.persistentDataPath);
        }
    }

    //---------------------------------------------------------------------------------
    // 保存收藏，已收藏过返回 false；收藏数加一并通知服务器
    public bool saveProductInfo(ProductPara _para)
    {
        // A null id or an id already stored is rejected before anything is changed.
        if (_para == null || _para.product_id == null || HaveProductInfo(_para.product_id))
        {
            return false;
        }
        // The count is raised on the caller's object before the insert, so the stored JSON already
        // holds the new value; it stays raised even if the insert fails.
        _para.likeNum++;
        _para.add_favorite_time = DateTime.Now;
        if (!insertInfo(product_table, _para.product_id, _para.add_favorite_time, JsonMapper.ToJson(_para)))
        {
            return false;
        }
        if (ProductInfoParse.instance != null)
        {
            ProductInfoParse.instance.addFavoriteState(true, _para);
        }
        // Marks the favourites list to reload, so the new row appears on the next display.
        resetFavoriteUI();
        return true;
    }

    public bool savePictureInfo(PicturePara _para)
    {
        if (_para == null || _para.pictureId == null || HavePictureInfo(_para.pictureId))
        {
            return false;
        }
        // Pictures keep their count in favorite instead of likeNum.
        _para.favorite++;
        _para.add_favorite_time = DateTime.Now;
        if (!insertInfo(picture_table, _para.pictureId, _para.add_favorite_time, JsonMapper.ToJson(_para)))
        {
            return false;
        }
        if (ProductInfoParse.instance != null)
        {
            ProductInfoParse.instance.addPictureFavoriteState(true, _para);
        }
        resetFavoriteUI();
        return true;
    }

    public bool HaveProductInfo(string _id)
    {
        return selectInfo(product_table, _id) != null;
    }

    public bool HavePictureInfo(string _id)
    {
        return selectInfo(picture_table, _id) != null;
    }

    //---------------------------------------------------------------------------------
    // 读取收藏，按收藏时间倒序
    public List<ProductPara> getProductParaList()
    {
        List<ProductPara> _list = new List<ProductPara>();
        if (db == null)
        {
            return _list;
        }
        // All favorite_time strings are 17 digits, so descending string order equals newest-first
        // time order.
        foreach (var info in db.Select<FavoriteParameter>("from " + product_table + " order by favorite_time desc"))
        {
            ProductPara _para = JsonMapper.ToObject<ProductPara>(info.para_json);
            // The time comes from the row's string rather than the JSON, so it is restored to the
            // millisecond.
            _para.add_favorite_time = parseTime(info.favorite_time);
            _list.Add(_para);
        }
        return _list;
    }

    public List<PicturePara> getPictureParaList()
    {
        List<PicturePara> _list = new List<PicturePara>();
        if (db == null)
        {
            return _list;
        }
        foreach (var info in db.Select<FavoriteParameter>("from " + picture_table + " order by favorite_time desc"))
        {
            PicturePara _para = JsonMapper.ToObject<PicturePara>(info.para_json);
            _para.add_favorite_time = parseTime(info.favorite_time);
            _list.Add(_para);
        }
        return _list;
    }

    //---------------------------------------------------------------------------------
    // 删除收藏
    public void DelInfo(ProductPara _para)
    {
        if (db != null && _para != null && _para.product_id != null)
        {
            db.Delete(product_table, _para.product_id);
            Debuger.Log("删除成功: " + _para.product_id);
        }
    }

    public void DelInfo(PicturePara _para)
    {
        if (db != null && _para != null && _para.pictureId != null)
        {
            db.Delete(picture_table, _para.pictureId);
            Debuger.Log("删除成功: " + _para.pictureId);
        }
    }

    //---------------------------------------------------------------------------------
    // 更新已收藏的信息，收藏时间不变；未收藏的不保存
    public void updateProductInfo(ProductPara _para)
    {
        if (_para == null)
        {
            return;
        }
        // selectInfo returns null for a null id or a missing row, so unsaved items are never
        // written.
        FavoriteParameter _old = selectInfo(product_table, _para.product_id);
        if (_old != null)
        {
            // Only para_json is replaced; id and favorite_time stay as stored.
            _old.para_json = JsonMapper.ToJson(_para);
            db.Update<FavoriteParameter>(product_table, _old);
        }
    }

    public void updatePictureInfo(PicturePara _para)
    {
        if (_para == null)
        {
            return;
        }
        FavoriteParameter _old = selectInfo(picture_table, _para.pictureId);
        if (_old != null)
        {
            _old.para_json = JsonMapper.ToJson(_para);
            db.Update<FavoriteParameter>(picture_table, _old);
        }
    }

    /// <summary>
    /// 列表从服务器取到的商品：已收藏的带回本地保存的访问、收藏时间和点赞状态，并用服务器数据更新收藏
    /// </summary>
    public static void updateProductPara(ProductPara _para)
    {
        if (instance == null || _para == null)
        {
            return;
        }
        // Static entry point, so it reaches the table through the instance set in Awake and does
        // nothing before that.
        FavoriteParameter _old = instance.selectInfo(product_table, _para.product_id);
        if (_old != null)
        {
            // The saved visit time, refresh time and like state overwrite the incoming values, so
            // a server refresh keeps them before the merged object is written back.
            ProductPara _saved = JsonMapper.ToObject<ProductPara>(_old.para_json);
            _para.last_visit_time = _saved.last_visit_time;
            _para.pre_refresh_time = _saved.pre_refresh_time;
            _para.customer_like = _saved.customer_like;
            _para.add_favorite_time = parseTime(_old.favorite_time);
            instance.updateProductInfo(_para);
        }
    }

    //---------------------------------------------------------------------------------
    // 用服务器的收藏数和状态刷新收藏夹(get_collect：字段名为编号，值 0 为商品、1 为壁画)
    public void syncFavoriteFurnitureData(MultipleCellTypesDemo _demo)
    {
        StartCoroutine(syncFavoriteDataThread(_demo, _demo.product_data_by_time, "0"));
    }

    public void syncFavoritePictureData(MultipleCellTypesDemo _demo)
    {
        StartCoroutine(syncFavoriteDataThread(_demo, _demo.picture_data_by_time, "1"));
    }

    /// <summary>
    /// Sends one POST for the whole list, merges the reply into the same Data objects and then
    /// redraws the visible cells.
    /// </summary>
    IEnumerator syncFavoriteDataThread(MultipleCellTypesDemo _demo, SmallList<Data> _list, string _type)
    {
        if (_list == null || _list.Count == 0)
        {
            yield break;
        }
        // Each item becomes one form field named by its id, with the type code as its value; items
        // of other data types are skipped.
        HTTPRequest request = new HTTPRequest(new Uri(StaticFunctionList.getProductInfosPostAddress()), HTTPMethods.Post);
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i] is ProductData)
            {
                request.AddField((_list[i] as ProductData).para.product_id, _type);
            }
            else if (_list[i] is PictureData)
            {
                request.AddField((_list[i] as PictureData).para.pictureId, _type);
            }
        }
        request.Send();
        // Waits until the request finishes.
        yield return StartCoroutine(request);
        // With no response the list is left unchanged and not redrawn.
        if (request.Response == null)
        {
            Debuger.LogError("sync favorite data, but no result!");
            yield break;
        }
        string result = request.Response.DataAsText;
        Debuger.Log("sync favorite data: " + result);
        try
        {
            if (_type == "0")
            {
                ProductListStruct productlist = JsonMapper.ToObject<ProductListStruct>(result);
                // The data null check sits in the loop condition, so a reply without data leaves
                // every item untouched.
                for (int i = 0; productlist.data != null && i < _list.Count; i++)
                {
                    // Only items the struct reports true for are saved back to the table.
                    if (productlist.updateFromProductStructList(_list[i] as ProductData))
                    {
                        updateProductInfo((_list[i] as ProductData).para);
                    }
                }
            }
            else
            {
                PictureListStruct picturelist = JsonMapper.ToObject<PictureListStruct>(result);
                for (int i = 0; picturelist.data != null && i < _list.Count; i++)
                {
                    if (picturelist.updateFromPictureStructList(_list[i] as PictureData))
                    {
                        updatePictureInfo((_list[i] as PictureData).para);
                    }
                }
            }
        }
        catch (Exception e)
        {
            // A parse error is logged, and the cells are still redrawn with any updates applied so
            // far.
            Debuger.LogError(e.ToString());
        }
        _demo.scroller.RefreshActiveCellViews();
    }

    //---------------------------------------------------------------------------------
    FavoriteParameter selectInfo(string _table, string _id)
    {
        if (db == null || _id == null)
        {
            return null;
        }
        // Ids are table keys, so there is at most one row, and the first one found is returned.
        foreach (var info in db.Select<FavoriteParameter>("from " + _table + " where id==?", _id))
        {
            return info;
        }
        return null;
    }

    bool insertInfo(string _table, string _id, DateTime _time, string _json)
    {
        try
        {
            FavoriteParameter _info = new FavoriteParameter();
            _info.id = _id;
            // With this format, a time of 12:05:09.042 ends in "120509042"; the fixed width is
            // what keeps string order equal to time order.
            _info.favorite_time = _time.ToString("yyyyMMddHHmmssfff");
            _info.para_json = _json;
            db.Insert<FavoriteParameter>(_table, _info);
            return true;
        }
        catch (Exception e)
        {
            Debuger.LogError(e.ToString());
            return false;
        }
    }

    static DateTime parseTime(string _time)
    {
        // Uses the same format as insertInfo; ParseExact throws FormatException on a string that
        // does not match it.
        return DateTime.ParseExact(_time, "yyyyMMddHHmmssfff", System.Globalization.CultureInfo.InvariantCulture);
    }

    // 收藏夹读取过数据库后有新收藏：清空缓存，下次显示时重新读取
    void resetFavoriteUI()
    {
        // Only a list that has already been displayed (its display mode is not Null) holds cached
        // data that needs clearing.
        if (ProductFavoriteUI.instance != null && ProductFavoriteUI.instance.mScrollerMenu != null
            && ProductFavoriteUI.instance.mScrollerMenu.currentDisplayEnum != FavoriteUIDisplayEnum.Null)
        {
            ProductFavoriteUI.instance.mScrollerMenu.refreshData();
            // Set after refreshData, so the next display reads everything from the database again.
            ProductFavoriteUI.instance.mScrollerMenu._need_reload_all_data = true;
        }
    }
}
