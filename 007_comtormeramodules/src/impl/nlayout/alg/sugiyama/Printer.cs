/*
 * Writes debugging dumps of the layering structures to the standard error stream, one object per
 * line through its ToString. printLayeredCCs walks a list of per-component SortedLists and hands
 * each to printLayeredCC, which prints every layer through printLayereds. printCCSvc does the same
 * for lists of vertex lists through printCCvc, and printNeighbours prints each key of a neighbour
 * map followed by its list.
 */
using System;
using com.tormera.modules.nlayout.algorithm;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.util;

namespace com.tormera.modules.impl.nlayout.alg.sugiyama {

	// custom string printing util
	internal class Printer {
		// print layereds ~ list alias cc ~ sortedlist alias cclayeredobjects~ arraylist
		public static void printLayereds(System.Collections.IList layer) {
			// Null and empty lists print nothing, so a layer number with no list in printLayeredCC
			// prints only its header.
			if(layer == null || layer.Count == 0) return;
			for(int i = 0; i < layer.Count; i++) {
				System.Console.Error.WriteLine(layer[i]);
			}
		}

		public static void printLayeredCC(System.Collections.SortedList layeredCC) {
			// Layer numbers run from the last key's value up to the first key's value inclusive.
			// One reused MutableInteger is the lookup key, so keys must be matched by value.
			int lowest = ((MutableInteger)layeredCC.GetKey(layeredCC.Count - 1)).Value;
			int highest = ((MutableInteger)layeredCC.GetKey(0)).Value;
			MutableInteger layerNo = new MutableInteger();
			for(int j = lowest; j <= highest; j++) {
				// changable layer
				layerNo.Value = j;
				System.Collections.IList layer = (System.Collections.IList) layeredCC[layerNo];
				System.Console.Error.WriteLine("layer no : " + j);
				printLayereds(layer);
			}
		}

        public static void printLayeredCCs(System.Collections.IList layeresCCs) {
			for(int i = 0; i < layeresCCs.Count; i++) {
				System.Collections.SortedList layeredCC = (System.Collections.SortedList) layeresCCs[i];
				System.Console.Error.WriteLine("layered cc no : " + i);
				printLayeredCC(layeredCC);
			}
		}

		public static void printCCSvc(System.Collections.IList ccs) {
			for(int i = 0; i < ccs.Count; i++) {
				System.Console.Error.WriteLine("cc no i = " + i);
				printCCvc((System.Collections.IList) ccs[i]);
			}
		}

		public static void printCCvc(System.Collections.IList ccVC) {
			for(int i = 0; i < ccVC.Count; i++) {
				System.Console.Error.WriteLine(ccVC[i]);
			}
		}

		public static void printNeighbours(System.Collections.IDictionary layeredToList) {
			System.Collections.IEnumerator it = layeredToList.Keys.GetEnumerator();
			while(it.MoveNext()) {
				Layered key = (Layered) it.Current;
				System.Console.Error.WriteLine("--> " + key);
				System.Collections.IList w = (System.Collections.IList) layeredToList[key];
				printLayereds(w);
			}
		}
	}
}
