class P { static void Main() { var h = new 余票查询2.HttpClient(); System.Console.WriteLine(h.GetData("http://127.0.0.1:8124/x", "from=BJP") + " [" + h.ASPSessionID + "]"); } }
