echo "hello.bat: the script runs."
