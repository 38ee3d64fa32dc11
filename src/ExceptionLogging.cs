/*
 * Appends every Error and Exception log entry to saveFile while enabled, registering the callback
 * in OnEnable and removing it in OnDisable.
 */
using UnityEngine; 
using System.IO; 
 
public class ExceptionLogging : MonoBehaviour { 
    StringWriter logWriter; 
    
    public string saveFile = "Log.txt"; 
 
    void OnEnable() 
    { 
        Application.RegisterLogCallback(new Application.LogCallback(ExceptionWriter)); 
    } 
 
    void OnDisable() 
    { 
        Application.RegisterLogCallback(null); 
    } 
 
    void ExceptionWriter(string logString, string stackTrace, LogType type) 
    { 
        switch (type) 
        { 
            case LogType.Error: 
            case LogType.Exception: 
            // Append mode creates the file if it is missing; disposing the StreamWriter also
            // closes the stream, so each entry writes type, message and stack trace and then
            // releases the file.
            FileStream fileStream = new FileStream(saveFile, FileMode.Append);   
                 
            using (StreamWriter writer = new StreamWriter(fileStream)) 
            { 
                writer.WriteLine(type); 
                writer.WriteLine(logString); 
                writer.WriteLine(stackTrace); 
            } 
            break; 
        //Nothing unless Error or Exception 
        default: 
            break; 
        } 
    } 
}
