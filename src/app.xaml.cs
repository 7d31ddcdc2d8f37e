using System;
using System.Globalization;
using System.Reflection;
using System.Windows;

namespace MiniDtu_Pro
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Runs before StartupUri opens MainWindow, so the handler is in place before the window
        /// first needs a helper library.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                // 어셈블리를 찾지 못할 때 실행 파일에 포함된 리소스에서 찾아 로드
                AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
                {
                    var curAssembly = Assembly.GetExecutingAssembly();
                    var myAssemblyName = curAssembly.GetName();
                    
                    // MSBuild가 생성하는 리소스 이름 패턴
                    var resourceName = myAssemblyName.Name + ".resources";
                    // args.Name is a full display name; parsing it yields the simple name and
                    // culture.
                    var resourceRequestAssemblyName = new AssemblyName(args.Name);
                    
                    string resourcePath = "";

                    // 1. 요청된 것이 리소스라면 어셈블리가 아니므로 null 반환
                    if (resourceName == resourceRequestAssemblyName.Name)
                    {
                        // With the exe named MiniDtu_Pro, a request for MiniDtu_Pro.resources would
                        // map to MiniDtu_Pro.g.resources, which is a resource blob and no assembly:
                        // returning null lets the runtime fall back to the exe's own resources.
                        return null;
                    }
                    else
                    {
                        // 2. DLL 로딩 요청이라면
                        resourcePath = resourceRequestAssemblyName.Name + ".dll";

                        // 문화권(Culture) 처리
                        if (resourceRequestAssemblyName.CultureInfo != null && !resourceRequestAssemblyName.CultureInfo.Equals(CultureInfo.InvariantCulture))
                        {
                            // A non-invariant culture gets a folder prefix, so "fr" and Foo become
                            // fr\Foo.dll.
                            resourcePath = $@"{resourceRequestAssemblyName.CultureInfo}\{resourcePath}";
                        }
                    }

                    using (var input = curAssembly.GetManifestResourceStream(resourcePath))
                    {
                        // Returning null lets the runtime report the failed load as usual.
                        if (input == null) return null; // 리소스 못 찾으면 포기
                        
                        byte[] buffer = new byte[input.Length];
                        input.Read(buffer, 0, buffer.Length);
                        return Assembly.Load(buffer);
                    }
                };
            }
            catch (Exception)
            {
                // 핸들러 등록 실패는 무시 (프로그램은 띄워야 하므로)
            }
        }
    }
}
