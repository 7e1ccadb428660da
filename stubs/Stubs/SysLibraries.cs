// Stand-ins for the maker's small start-up libraries: SYSLocalLibrary.ClassResourceManager (string
// resources), SysStartUpHelper.ValidateParameters (activation-file removal), SysFramework.Common.
// FileProtection (the maker's file protection is not rebuilt: the program's XML files ship as plain
// XML and are returned as they are) and Logger.ExceptionLogger (writes through log4net).
using System;
using System.IO;
using System.Reflection;
using System.Resources;

namespace SYSLocalLibrary
{
    public class ClassResourceManager
    {
        private readonly ResourceManager m_objResourceManager;

        public ClassResourceManager(string p_strBaseName, Assembly p_objAssembly)
        {
            m_objResourceManager = new ResourceManager(p_strBaseName, p_objAssembly);
        }

        public string GetString(string p_strName, string p_strCultureName)
        {
            return m_objResourceManager.GetString(p_strName, new System.Globalization.CultureInfo(p_strCultureName));
        }
    }
}

namespace SysStartUpHelper
{
    public static class ValidateParameters
    {
        public static void DeletePCFFile(string p_strPath)
        {
            if (File.Exists(p_strPath))
                File.Delete(p_strPath);
        }
    }
}

namespace SysFramework.Common
{
    public class FileProtection
    {
        public string DecryptXMLFile(string p_strFullPath)
        {
            return File.ReadAllText(p_strFullPath);
        }
    }
}

namespace Logger
{
    public class ExceptionLogger
    {
        private readonly log4net.ILog m_objLog;

        public ExceptionLogger(string p_strName)
        {
            m_objLog = log4net.LogManager.GetLogger(p_strName);
        }

        public void LogError(string p_strClassName, string p_strMethodName, Exception p_objEx)
        {
            m_objLog.Error(p_strClassName + "->" + p_strMethodName, p_objEx);
        }

        public void LogError(string p_strClassName, string p_strMethodName, string p_strMessage)
        {
            m_objLog.Error(p_strClassName + "->" + p_strMethodName + ": " + p_strMessage);
        }
    }
}
