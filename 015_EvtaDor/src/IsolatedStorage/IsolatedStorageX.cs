/*
 * Saves and loads strings and XML-serialized objects in per-user isolated storage, in either the
 * application store or the site store chosen by EnumLocationType. Each call opens and disposes its
 * own store. Any fileDir is created first, even for reads, and is combined with the file name.
 * Every read and write method first checks IsEnabled, which shows a message box when isolated
 * storage is disabled. Writes report failure as false after showing the exception, while reads
 * silently return null or default.
 */
using System;
using System.Linq;
using System.IO.IsolatedStorage;
using System.IO;
using EvtaDor.Xml;
using EvtaDor.DirsAndFiles;
using System.Windows;
using static EvtaDor.DirsAndFiles.SpecialDirs;
using static EvtaDor.Xml.XmlSerialization;

namespace EvtaDor.IsolatedStorage
{
public class IsolatedStorageX
{
//saves a string in a file either in
//[sandboxed] site, user-level or
//my isolated storage for specific application
//return true if SUCCESS
public static bool StringToFile(EnumLocationType locationType, string fileDir, string fileName, string data)
{
if (IsEnabled == false)
  return false;
if (string.IsNullOrEmpty(fileDir) == false)
 {
   DirectoryCreateIfNotExists(locationType,fileDir);
   fileName = Path.Combine(fileDir, fileName);
}
// Every locationType other than IsolatedStorageApplication opens the site store.
IsolatedStorageFile ISFile = locationType == EnumLocationType.IsolatedStorageApplication? IsolatedStorageFile.GetUserStoreForApplication() : IsolatedStorageFile.GetUserStoreForSite();
using (ISFile)
{
try
   {
   // FileMode.Create truncates an existing file, so the old content is fully replaced.
   using (IsolatedStorageFileStream writeStream = new IsolatedStorageFileStream(fileName, System.IO.FileMode.Create, ISFile))
   {
     using (StreamWriter writer = new StreamWriter(writeStream))
     {
       writer.Write(data);
       writer.Flush();
       writer.Close();
     }
	}
   }
   catch (Exception e)
   {
   MessageBox.Show(e.ToString());
   return false;
   }
return true;
}
}
//save static XML for xclass to file
public static bool ClassToXmlFile<T>(EnumLocationType locationType,string fileDir, string fileName, T t) where T : class,new()
{
if (IsEnabled == false)
  return false;
if (string.IsNullOrEmpty(fileDir) == false)
{
DirectoryCreateIfNotExists(locationType, fileDir);
fileName = Path.Combine(fileDir, fileName);
}
IsolatedStorageFile ISFile = locationType == EnumLocationType.IsolatedStorageApplication ? IsolatedStorageFile.GetUserStoreForApplication() : IsolatedStorageFile.GetUserStoreForSite();
using (ISFile)
{
try
   {
   using (IsolatedStorageFileStream writeStream = new IsolatedStorageFileStream(fileName, System.IO.FileMode.Create, ISFile))
   {
     // Serialization is done by ClassToXmlTextStream from XmlSerialization, which writes through a
     // StreamWriter over the isolated-storage stream.
     ClassToXmlTextStream<T>(new StreamWriter(writeStream), t);
    }
    }
   catch (Exception e)
   {
    MessageBox.Show(e.ToString());
        return false;
    }
    return true;
    }
}
//save file data  into string data 
public static string FileToString(EnumLocationType locationType,string fileDir, string fileName)
{
// The try block also covers the enabled check and directory creation, so any failure, including a
// missing file, returns null.
try
{
if (IsEnabled == false)
   return null;
if (string.IsNullOrEmpty(fileDir) == false)
{
DirectoryCreateIfNotExists(locationType, fileDir);
fileName = Path.Combine(fileDir, fileName);
}
IsolatedStorageFile ISFile = locationType == EnumLocationType.IsolatedStorageApplication ? IsolatedStorageFile.GetUserStoreForApplication() : IsolatedStorageFile.GetUserStoreForSite();
using (ISFile)
{
using (IsolatedStorageFileStream readStream = new IsolatedStorageFileStream(fileName, System.IO.FileMode.Open, ISFile))
   {
    using (StreamReader reader = new StreamReader(readStream))
      {
      return reader.ReadToEnd();
     }
    }
    }
}
catch 
{ 
return null;
}
}
//save xml file into Class
public static T XmlFileToClass<T>(EnumLocationType locationType,string fileDir, string fileName, string infoText=null) where T : class, new()
{
try
{
// Because T is constrained to a class, default(T) here is null.
if (IsEnabled == false)
   return default(T);
if (string.IsNullOrEmpty(fileDir) == false)
   {
   DirectoryCreateIfNotExists(locationType, fileDir);
   fileName = Path.Combine(fileDir, fileName);
   }
IsolatedStorageFile ISFile = locationType == EnumLocationType.IsolatedStorageApplication? IsolatedStorageFile.GetUserStoreForApplication() : IsolatedStorageFile.GetUserStoreForSite();
using (ISFile)
{
using (IsolatedStorageFileStream readStream = new IsolatedStorageFileStream(fileName, System.IO.FileMode.Open, ISFile))
   {
    using (StreamReader reader = new StreamReader(readStream))
      {
          return XmlTextStreamToClass<T>(reader);
      }
  }
}
}
catch
{ 
return default(T);
}
}
public static bool IsEnabled
{
get
{
   // Each read of this property while storage is disabled shows the message box again.
   if (IsolatedStorageFile.IsEnabled == false)
   {
	  MessageBox.Show("V prohlizeci neni pravdepodobne povolena polozka 'Ízolovane uloziste'.\nAplikace nemuze ulozit sve nastaveni",
	   "!!! Chyba ulozeni konfigurace !!!", MessageBoxButton.OK);
	  return false;
	}
   return true;
}
}
//create directory if it is not exists in isolated storage
//be careful: this directory is different from windows directory of hard disk !!!
public static void DirectoryCreateIfNotExists(EnumLocationType locationType,string directory)
{
if (string.IsNullOrEmpty(directory) == true)
   return;
// Location values other than these two create nothing.
switch (locationType)
{
case EnumLocationType.IsolatedStorageApplication:
using (var ISFile = IsolatedStorageFile.GetUserStoreForApplication())
 {
  if (ISFile.DirectoryExists(directory) == false)
      ISFile.CreateDirectory(directory);
 }
 break;
case EnumLocationType.IsolatedStorageSite:
using (var ISFile = IsolatedStorageFile.GetUserStoreForSite())
 {
  if (ISFile.DirectoryExists(directory) == false)
      ISFile.CreateDirectory(directory);
  }
  break;
 }
}
//delete a file in isolated storage
//BE CAREFULL only in IsolatedStorage in HDD NOT !!!
public static void DeleteFile(EnumLocationType locationType, string directory,string fileName)
{
// There is no enabled check or try block here, so exceptions from the store reach the caller.
if (string.IsNullOrEmpty(directory) == false)
   fileName = Path.Combine(directory,fileName);
switch (locationType)
{
case EnumLocationType.IsolatedStorageApplication:
using (var ISFile = IsolatedStorageFile.GetUserStoreForApplication())
    ISFile.DeleteFile(fileName);
 break;
case EnumLocationType.IsolatedStorageSite:
using (var ISFile = IsolatedStorageFile.GetUserStoreForSite())
      ISFile.DeleteFile(fileName);
  break;
 }
}
}
}
