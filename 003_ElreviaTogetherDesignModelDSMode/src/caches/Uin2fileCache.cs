/*
 * Maps element uids to the diagram files that contain them, with one lazily built map per project.
 * Registering a project only marks its map stale, and its files are scanned the first time its
 * table is read. Lookups, releases and counts read the tables and so trigger those scans. Freeing
 * a project empties its map without rescanning, while freeing with a null name drops every
 * project.
 */
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Project;

namespace Elrevia.Together.DesignModel.DSModel.Impl.caches {
  internal class Uin2fileCache {
    private Hashtable project2map = new Hashtable();
 
 
 
    internal void buildIndex(String projectName, String projectPath)
    {
    	// A project is registered only once here; calling buildMergeIndex directly also marks an
    	// existing map stale so it is rescanned.
    	if(project2map[projectName] == null)
    	{
            buildMergeIndex(projectName, projectPath);
        }
    }
    
    internal void buildMergeIndex(String projectName, String projectPath)
    {
    	ProjectMap projectMap = (ProjectMap) project2map[projectName];
    	if(projectMap == null)
    	{
    		projectMap = new ProjectMap(projectName);
			project2map.Add(projectName, projectMap);			
    	}
    	projectMap.Initialized = false;
    }
 
    internal void freeIndex(String projectName)
    {
        if(projectName == null) 
        {
        	project2map.Clear();
        }else
        {
            if(project2map[projectName] != null)
				((ProjectMap) project2map[projectName]).Clear();
        }
    }
    
	/// <summary>
	/// Returns the path from the first project map holding the uid; Hashtable key order is
	/// undefined, so a uid present in several projects has no fixed winner, and reading each map
	/// may trigger its scan.
	/// </summary>
	internal String getFileForUid(String uid) {
        String filePath = null;
   	    foreach (string projectName in project2map.Keys) {                     
            ProjectMap projectMap = (ProjectMap) project2map[projectName];
            filePath = (String)projectMap.Table[uid];            
            if(filePath != null)
            	break;
        }
        return filePath;
    }
    
    internal void releaseUid(String uid) 
    {
        foreach(String projectName in project2map.Keys) {
        	ProjectMap projectMap = (ProjectMap) project2map[projectName];
            if ( projectMap.Table[uid] != null) {
                projectMap.Table.Remove(uid);
            }
        }
    }
    
    /// <summary>
    /// Summing over all projects forces every stale map to be scanned first.
    /// </summary>
    internal int allocatedCount() {
        int result = 0;
        foreach(String projectName in project2map.Keys) {
        	ProjectMap projectMap = (ProjectMap) project2map[projectName];
        	result += projectMap.Table.Keys.Count;
        }
        return result;
    } 
 
    private class ProjectMap
    {
        private static readonly string REGEX_EUIN = @"\<(node|link|view)\s+uin=""(?<uid>[\w-]+)""";
        public bool initialized;
        private String projectName;
        private Hashtable table;
        
		internal ProjectMap(String projectName)
		{
			this.projectName = projectName;		
		}
        /// <summary>
        /// The setter accepts only false and throws ArgumentException for true, so callers can mark
        /// a map stale but never mark it built.
        /// </summary>
        public bool Initialized
        {
        	get { return initialized; }
        	set 
        	{
        		if (value) // force lazy
        			throw new ArgumentException();
        		initialized = false;
        	}  
        }
        public Hashtable Table
        {
        	get 
        	{
        		if (!initialized)
        		{
        			buildMergeIndex();
			        initialized = true;
        		}
       			return table; 
        	}        	
        }
		public void Clear()
		{
			if( table != null)
			{
				// A map that already has a table is marked built and emptied, even if it was
				// stale, so the next read returns an empty table instead of rescanning.
				initialized = true; // table was allocated => don't initialize
				table.Clear();
			}
		}
        internal void buildMergeIndex()
	    {
	    	table = new Hashtable();
	        ArrayList diagramFiles = new ArrayList();
	        enumerateDiagramsInFolder(diagramFiles,projectName);
	        foreach(String diagramFile in diagramFiles){
	            scanUidsInDiagram(diagramFile, table);
	        }
	    }
	    
	    private void enumerateDiagramsInFolder(ArrayList diagramFiles, String projectName)
		{
			try
			{
			  // Any failure, such as an unknown project, is swallowed and leaves the file list
			  // empty or partial.
			  System.Collections.IEnumerable allFileNames = ((VFS.PlatformProject) ProjectManagerAccess.Instance.IdeGroup.GetProject(projectName)).AllFileNames;
			  foreach (string path in allFileNames) {
                if (path != null && ModelSupportFiles.Instance.isModelSupportFile(path)) 
                {
                    diagramFiles.Add(path);
                }
              }
			}catch(Exception){}
		}
	 
	    private void scanUidsInDiagram(String path, Hashtable table){
	        StreamReader reader = null;
	        try{
	            if(File.Exists(path)) {
	                reader = File.OpenText(path);
					String srcContent = reader.ReadToEnd();
					if(srcContent != null && srcContent.Trim() !=String.Empty)
	                {	
	                   	// Every node, link or view tag with a uin attribute maps that uid to this
	                   	// file, and a uid found in a later file overwrites the earlier path.
	                   	for (Match matsh = Regex.Match(srcContent, REGEX_EUIN); matsh.Success; matsh = matsh.NextMatch())
						{
							string uid = matsh.Result("${uid}");
		                	table[uid] = path;   
						}
                	}
	            }
        	}catch(Exception){
        	}finally{
				try{
					if(reader != null)
					{
						reader.Close();
						reader = null;
					}
				}catch(Exception){}	            	
	        }
	    }	    
	}            
}
}
