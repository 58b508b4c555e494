using System.Collections.Generic;
using UniversalDataV3.Values;

namespace UniversalDataV3.DataStore
{
    /// <summary>
    /// Contract for a folder-backed store of DataValueExtBase records. Progress is reported through
    /// OnEventProgress; StepItems sets how many items pass between reports and Item holds the
    /// current count, so a StepItems of 10 over 35 items would report near items 10, 20 and 30. A
    /// caller sets StopRequest to ask a running load, save or export to stop early. Numbered
    /// overloads take a ushort, so file numbers run from 0 to 65535; the six-digit name shown in
    /// the Save comment is wide enough for all of them. The all flag on the Load overloads and
    /// onlyThis on ValueToXml choose between the single default data file and the files of a
    /// multi-record folder. Save writes records as new files, while Update takes the name of an
    /// existing file or works over a set of records.
    /// </summary>
    public interface IDataStoreBase
    {
        /// <summary>
        /// 加载、保存等进程事件
        /// </summary>
        event DelegateEventProgress OnEventProgress;
        /// <summary>
        /// 报告进度时的间隔索引数
        /// </summary>
        int StepItems { get; set; }
        /// <summary>
        /// 报告进度的当前数值
        /// </summary>
        int Item { get; set; }
        /// <summary>
        /// 是否终止
        /// </summary>
        bool StopRequest { get; set; }
        /// <summary>
        /// 文件个数统计
        /// </summary>
        /// <param name="path">目录</param>
        int Items(string path);

        /// <summary>
        /// 保存基类型对象
        /// </summary>
        /// <param name="directory">保存路径</param>
        /// <param name="dataValueBase">基类型</param>
        void Save(string directory, DataValueExtBase dataValueBase);
        /// <summary>
        /// 保存基类型对象,文件名为number:000001
        /// </summary>
        /// <param name="directory">保存路径</param>
        /// <param name="dataValueBase">基类型</param>
        /// <param name="number">文件编号</param>
        void Save(string directory, DataValueExtBase dataValueBase, ushort number);
        /// <summary>
        /// 保存基类型对象集
        /// </summary>
        /// <param name="directory">保存路径</param>
        /// <param name="dataValueBases">基类型集</param>
        void Save(string directory, DataValueExtBase[] dataValueBases);

        /// <summary>
        /// 更新基类型对象
        /// </summary>
        /// <param name="directory">路径</param>
        /// <param name="fileName">文件名</param>
        /// <param name="dataValueBase">基类型</param>
        void Update(string directory, string fileName, DataValueExtBase dataValueBase);
        /// <summary>
        /// 更新基类型对象集
        /// </summary>
        /// <param name="directory">路径</param>
        /// <param name="dataValueBases">基类型集</param>
        void Update(string directory, DataValueExtBase[] dataValueBases);

        /// <summary>
        /// 加载目录下的第一个基类型对象
        /// </summary>
        /// <param name="directory">路径</param>
        /// <param name="all">是否单合体模式？如false在单合体模式则只加载data默认名的文件，否则加载data，而多合体则加载目录下的第一个文件</param>
        DataValueExtBase Load(string directory, bool all);

        /// <summary>
        /// 加载目录下的指定文件
        /// </summary>
        /// <param name="directory">路径</param>
        /// <param name="fileName">文件名</param>
        /// <param name="all">是否单合体模式？如false在单合体模式则只加载data默认名的文件，否则加载data</param>
        /// <returns>基类型对象</returns>
        DataValueExtBase Load(string directory, string fileName, bool all);

        /// <summary>
        /// 加载目录下的指定序号的文件
        /// </summary>
        /// <param name="directory">路径</param>
        /// <param name="number">序号</param>
        /// <param name="all">是否单合体模式？如false在单合体模式则只加载data默认名的文件，否则加载data</param>
        /// <returns>基类型对象</returns>
        DataValueExtBase Load(string directory, ushort number, bool all);

        /// <summary>
        /// 加载目录下的所有文件的基类型对象
        /// </summary>
        /// <param name="directory">路径</param>
        /// <param name="all">是否单合体模式？如false在单合体模式则只加载data默认名的文件，否则加载data，而多合体则加载目录下的所有文件</param>
        /// <returns>基类型对象集</returns>
        List<DataValueExtBase> LoadMany(string directory, bool all);
        /// <summary>
        /// 将基类型对象枚举全部解释为Xml文件
        /// </summary>
        /// <param name="directory">保存路径</param>
        /// <param name="subDir">保存项目名</param>
        /// <param name="eataValueExtBases">数据类型</param>
        void ValuesToXml(string directory, string subDir, DataValueExtBase[] eataValueExtBases);
        /// <summary>
        /// 将独立目录下的基类型转换为Xml文件
        /// </summary>
        /// <param name="directory">目录</param>
        /// <param name="item">序号</param>
        /// <param name="dataValueBase">基类型</param>
        /// <param name="onlyThis">是否单合体模式？仅为true时在单合体模式则保存为data默认名的文件</param>
        string ValueToXml(string directory, ushort item, DataValueExtBase dataValueBase,bool onlyThis);
    }
}
