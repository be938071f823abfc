/*
 * Keeps named lists of audit data; GetList creates and stores an empty list the first time an id
 * is asked for and returns that same list afterwards, and clean drops every list.
 */
using System;
using com.elrevia.sapient.util;
using Elrevia.Together.InternalAPI.Util;
using System.Collections;
using System.Collections.Generic;

namespace com.elrevia.sapient.apt { 
public class AptAuditData { 

    IDictionary<String, ArrayList> dataLists = new Dictionary<String, ArrayList>();
    
    internal ArrayList GetList(String id)
    {
        ArrayList data;
        dataLists.TryGetValue(id, out data);
        if (data == null)
        {
            data = new ArrayList();
            dataLists.Add(id, data);
        }
        return data;
    }

    internal virtual void clean() {
        dataLists.Clear();
    }
}

}
