/*
 * Holds process-wide static state that every page shares: the attendance list, a first-load flag
 * and the current registration keyword.
 */
using System.Collections.Generic;

namespace CIT216_Final_Project
{
    public static class AppState
    {
        public static List<Student> ListOfStudent;
        public static bool FirstUserEnter=false;
        public static int index=0;

        public static string keyword = "start";
    }

    public class Student
    {
        public string id;
        public string name;
        public string Time;

    }
}
