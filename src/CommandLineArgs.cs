/*
 * Merges the process's command-line arguments with ones added at runtime, and answers
 * case-insensitive presence checks that ignore hyphens.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class CommandLineArgs 
{

     private static List<string> _additionnalArgs = new List<string>();

     public static List<string> Args
     {
         get => System.Environment.GetCommandLineArgs().ToList().Union(_additionnalArgs).ToList();
         set {}
     }

     public static bool Contains(string arg)
     {
         // Hyphens are stripped only from stored arguments, so "--AutoStart" matches
         // Contains("autostart").
         return Args.Any(x => x.ToLower().Replace("-", "") == arg.ToLower());
     }

     public static void Add(string arg)
     {
         _additionnalArgs.Add(arg);
     }
    
}
