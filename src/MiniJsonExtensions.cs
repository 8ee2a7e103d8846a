/*
 * Extension methods that encode Hashtables or string dictionaries as JSON and decode JSON strings,
 * all through UpsightMiniJSON.
 */
using System.Collections;
using System.Collections.Generic;


    
public static class MiniJsonExtensions {
    
    public static string toJson( this Hashtable obj ) {
        return UpsightMiniJSON.jsonEncode( obj );
    }
    
    public static string toJson( this Dictionary<string,string> obj ) {
        return UpsightMiniJSON.jsonEncode( obj );
    }
    
    
    public static ArrayList arrayListFromJson( this string json ) {
        // The as-cast yields null when the decoded root is not an ArrayList, such as a JSON
        // object.
        return UpsightMiniJSON.jsonDecode( json ) as ArrayList;    
    }
    
    
    public static Hashtable hashtableFromJson( this string json ) {
        return UpsightMiniJSON.jsonDecode( json ) as Hashtable;
    }
}
