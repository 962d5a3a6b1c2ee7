/*
 * Opens the store with creation on, adds the record when four arguments are given, then prints ID,
 * account and name for each record; exit code 2 means bad usage and 1 a failed add or read.
 */
#:project ../src/XmlHelper.csproj
// 示例：dotnet run example/Example.cs -- FILE [ACCOUNT NAME PASSWORD]
// 打开（必要时创建）FILE，给出三个值时添加一条记录，然后逐行打印所有记录
using Solredex.CC.XmlHelper;

if (args.Length != 1 && args.Length != 4)
{
    Console.Error.WriteLine("usage: dotnet run example/Example.cs -- FILE [ACCOUNT NAME PASSWORD]");
    return 2;
}

var dal = new LoginRecordXmlDAL(args[0], true);
if (args.Length == 4 && !dal.Add(new LoginRecordXmlModel { UserAccount = args[1], UserName = args[2], PassWord = args[3] }))
{
    Console.Error.WriteLine("could not add the record to " + args[0]);
    return 1;
}

var records = dal.GetModel();
// A failed read comes back as null, not as an empty list.
if (records == null)
{
    Console.Error.WriteLine("could not read " + args[0]);
    return 1;
}
foreach (var record in records)
{
    Console.WriteLine($"{record.ID}\t{record.UserAccount}\t{record.UserName}");
}
return 0;
