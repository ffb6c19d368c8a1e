<appdata><latest_version>1.0.1</latest_version><build_date>20120115</build_date><url>http://updates.example/FacebookGrowler.zip</url></appdata>
