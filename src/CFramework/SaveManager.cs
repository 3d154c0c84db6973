/*
 * Saves and loads objects by their type, with each type's file path taken from the save factory
 * and the reading and writing done by IOHelper. JSON importers are registered once when the
 * manager is built, and readiness is reported from the load manager.
 */
using UnityEngine;
using System;

namespace CFramework
{
	/// <summary>
	/// 请注意savemanager不要考虑线程安全，因为所有的存取都要求在主线程进行 
	/// 将数据保存在哪　是保存的外部的工作。
	/// </summary>
	public class SaveManager : ISaveManager, IBaseManager
	{
		public SaveFactory saveFty;
		public ILoadManager loadMgr;

		public SaveManager(ILoadManager _loadMgr, SaveFactory _saveFty)
		{
			this.loadMgr = _loadMgr;
			this.saveFty = _saveFty;

            JsonExtension.RegisterImporters();
		}

		public virtual void Init()
		{

		}

		public virtual bool IsInited()
		{
			return loadMgr.IsInited();
		}

		public virtual void Dispose()
		{

		}

		public void Save<T>(T data)
		{
			if (string.IsNullOrEmpty(saveFty.GetPath<T>()))
				throw new Exception("No save path Found!");

			IOHelper.SetData(saveFty.GetPath<T>(), data);
		}

		public T Load<T>() where T : new()
		{
			// A missing file returns default(T), which is null for reference types, so callers
			// must check the result before use.
			if (!IOHelper.IsFileExists(saveFty.GetPath<T>()))
			{
				return default(T);
			}
			return IOHelper.GetData<T>(saveFty.GetPath<T>());
		}

	}
}
