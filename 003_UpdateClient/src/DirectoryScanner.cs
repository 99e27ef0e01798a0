using System;
using System.IO;

/// <summary>
/// 파일 처리 관련 Utility Class 제공
/// </summary>
public class DirectoryScanner
{
    #region member variables

    /// <summary>
    /// 디렉토리 경로
    /// </summary>
    private string path;

    /// <summary>
    /// 디렉토리 존재여부
    /// </summary>
    private bool exists;

    /// <summary>
    /// 하위 디렉토리명 목록
    /// </summary>
    private string[] directories;

    /// <summary>
    /// 파일명 목록
    /// </summary>
    private string[] files;

    /// <summary>
    /// 필터된 파일명 목록
    /// </summary>
    private string[] filteredFiles;

    /// <summary>
    /// 필터된 파일명 목록
    /// </summary>
    private string[] filteredFileNames;

    [NonSerialized]
    internal string label;

    #endregion



    #region properties

    /// <summary>
    /// 해당 디렉토리 존재 유무 반환
    /// </summary>
    public bool IsScanned()
    {
        return exists;
    }

    /// <summary>
    /// 해당 디렉토리 존재 유무 설정
    /// </summary>
    private void SetIsScanned(bool value)
    {
        exists = value;
    }

    /// <summary>
    /// 디렉토리 안의 하위 디렉토리 이름을 배열로 반환
    /// </summary>
    public string[] Directories()
    {
        return directories;
    }

    /// <summary>
    /// 디렉토리 안의 하위 디렉토리 이름을 배열로 저장
    /// </summary>
    private void SetDirectories(string[] value)
    {
        directories = value;
    }

    /// <summary>
    /// 디렉토리 안의 파일 Count
    /// </summary>
    public int FileCount()
    {
        if (this.Files() != null)
        {
            return this.Files().Length;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 디렉토리 안의 파일 이름을 배열로 반환
    /// </summary>
    public string[] Files()
    {
        return files;
    }

    /// <summary>
    /// 디렉토리 안의 파일 이름을 배열로 저장
    /// </summary>
    private void SetFiles(string[] value)
    {
        files = value;
    }

    /// <summary>
    /// 필터된 파일의 Count
    /// </summary>
    public int FilteredFileCount()
    {
        if (this.FilteredFiles() != null)
        {
            return this.FilteredFiles().Length;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 필터된 파일 이름을 배열로 반환
    /// </summary>
    public string[] FilteredFiles()
    {
        return filteredFiles;
    }

    /// <summary>
    /// 필터된 파일 이름을 배열로 저장
    /// </summary>
    private void SetFilteredFiles(string[] value)
    {
        filteredFiles = value;
    }

    /// <summary>
    /// 필터된 파일의 Count
    /// </summary>
    public int FilteredFileNameCount()
    {
        if (this.FilteredFileNames() != null)
        {
            return this.FilteredFileNames().Length;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 필터된 파일 이름을 배열로 반환
    /// </summary>
    public string[] FilteredFileNames()
    {
        return filteredFileNames;
    }

    /// <summary>
    /// 필터된 파일 이름을 배열로 저장
    /// </summary>
    private void SetFilteredFileNames(string[] value)
    {
        filteredFileNames = value;
    }

    #endregion

    #region Constructors
    /// <summary>
    /// 생성자
    /// </summary>
    public DirectoryScanner(string directoryPath)
    {
        if (directoryPath != null)
        {
            directoryPath = directoryPath.Trim();
        }
        path = directoryPath;

        this.SetDirectories(new string[0]);
        this.SetFiles(new string[0]);
        this.SetFilteredFiles(new string[0]);
        this.SetFilteredFileNames(new string[0]);

        this.Scan();
    }

    #endregion
    #region 파일 조사
	/// <summary>
    /// 디렉토리 존재 유무와 파일 목록 조사
    /// </summary>
    private void Scan()
    {
        int key = 10;
        try
        {
            this.SetIsScanned(System.IO.Directory.Exists(path));

            if (this.IsScanned() == true)
            {
                this.SetDirectories(System.IO.Directory.GetDirectories(path));
                this.SetFiles(System.IO.Directory.GetFiles(path));
                this.SetFilteredFiles(DirectoryScanner.KeepMatching(System.IO.Directory.GetFiles(path, global::Localizer.b("", key)), global::Localizer.b("", key)));
                this.SetFilteredFileNames(DirectoryScanner.KeepMatching(System.IO.Directory.GetFiles(path, global::Localizer.b("", key)), global::Localizer.b("", key)));
            }
        }
        catch
        {
            // 예외가 발생해도 발생안한 것처럼 진행한다.
        }
    }
    #endregion

    #region 제외 항목 제거
    /// <summary>
    /// 가져온 파일 리스트에서 끝부분이 일치하지 않는 항목 제거
    /// </summary>
    private static string[] KeepMatching(string[] fileNames, string suffix)
    {
        string fileName;
        bool removed = false;

        // 빈 배열이면 패스
        if (StringArrayOps.IsEmptyArray(fileNames) == true)
        {
            return fileNames;
        }

        if (string.IsNullOrEmpty(suffix) == true)
        {
            return fileNames;
        }

        suffix = suffix.ToLower();

        for (int index = 0; index < fileNames.Length; index++)
        {
            fileName = fileNames[index];

            // null 또는 empty 이면 패스
            if (string.IsNullOrEmpty(fileName) == true)
            {
                continue;
            }

            if (fileName.ToLower().EndsWith(suffix) == false)
            {
                fileNames[index] = null;
                removed = true;
            }
        }

        // 제외 처리가 있다면 처리 수행
        if (removed == true)
        {
            fileNames = StringArrayOps.RemoveEmpty(fileNames);
        }

        return fileNames;
    }

    #endregion
}
