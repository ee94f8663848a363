/*
 * Finds classes whose direct base type is T, looking only in the assembly that defines T. It can
 * create one instance of each through its parameterless constructor and hand it to an optional
 * init callback.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Utility
{
    /// <summary>
    /// 反射方法
    /// </summary>
    public class ReflectionHelp
    {
        /// <summary>
        /// 创建继承方法
        /// </summary>
        public static void CreateInherit<T>(Action<T> init)
        {
            //#Init
            if (null == init)
                init = (x) => { };

            //#Run
            List<Type> allTypes = ReflectionHelp.GetInherit<T>();
            foreach (var i in allTypes)
            {
                // The cast holds because each listed type derives from T.
                var x = (T)Activator.CreateInstance(i);
                init(x);
            }
        }

        /// <summary>
        /// 获取所有继承关系
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static List<Type> GetInherit<T>()
        {
            Type defaultType = typeof(T);
            List<Type> result;
            //Get Assembly And All Inner
            var all = Assembly.GetAssembly(defaultType).GetTypes();

            //Select BaseType is same to T
            result = new List<Type>();
            foreach (Type a in all)
            {
                if (null == a.BaseType)
                    continue;
                // Only direct subclasses match; grandchildren and interface implementers do not.
                // Abstract subclasses are listed too, and CreateInstance cannot construct them.
                if (a.BaseType.Equals(defaultType))
                {
                    result.Add(a);
                }
            }

            return result;
        }
    }
}
